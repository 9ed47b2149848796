/*
 * Runs a wave that starts a random subset of the room's spawners and ends once enough of them
 * report completion. StartWave fills the Deck with spawner indices 0 to n-1 and shuffles it. A
 * coroutine then starts the first SpawnCount shuffled spawners, one per fixed update. Each death
 * reported by a spawner recounts the completed spawners. When that count reaches SpawnCount, the
 * room and sequence are told the wave ended, and any later death callback only logs an error.
 */
using System.Collections;
using UnityEngine;


namespace ObmeRix
{
    public class AnnihilateWave : XBehaviour, IWave
    {
        public XRoom Room;
        public WaveSequence Sequence;

        /// <summary>
        /// Holds the shuffled spawner indices; ProcessSpawnCharacters reads positions 0 to
        /// SpawnCount-1 from it.
        /// </summary>
        public Deck<int> Deck = new Deck<int>();
        public CharacterSpawnerInRoom[] WaveSpawners;

        /// <summary>
        /// Serves both as the number of spawners started per wave and as the completed count that
        /// ends the wave. For example, with 3 spawners and SpawnCount 2, two random spawners run,
        /// and the wave ends when CheckCompleted is true on at least two spawners.
        /// </summary>
        public int SpawnCount;

        private bool m_isWaveComplete;
        private Coroutine m_waveCoroutine;

        protected override void OnInit()
        {
            base.OnInit();

            if (WaveSpawners != null)
            {
                for (int i = 0; i < WaveSpawners.Length; i++)
                {
                    // Subscription happens once at init, so only spawners already in the array at
                    // that point report deaths here.
                    WaveSpawners[i].RegisterOnDieCharacterEvent(OnDieCharacterInSpawner);
                }
            }
        }

        private void OnDieCharacterInSpawner()
        {
            if (m_isWaveComplete)
            {
                Log.Error("이미 완료된 웨이브 입니다. {0}", this.GetHierarchyPath());
                return;
            }

            // The count covers every entry in WaveSpawners, not only the ones started by this
            // wave.
            int waveSpawnerNum = 0;
            for (int i = 0; i < WaveSpawners.Length; i++)
            {
                if (WaveSpawners[i].CheckCompleted())
                {
                    waveSpawnerNum++;
                }
            }

            if (waveSpawnerNum >= SpawnCount)
            {
                EndWave();
                m_isWaveComplete = true;
            }
        }

        public void StartWave()
        {
            ShuffleDeck();
            StartSpawnCharacters();
            CallStartWaveCallback();
        }

        public void EndWave()
        {
            Room.OnEndWave();
            CallEndWaveCallback();
        }

        public void StopWave()
        {
            if (m_waveCoroutine != null)
            {
                StopCoroutine(m_waveCoroutine);
                m_waveCoroutine = null;
            }
        }

        public void ClearWave()
        {
            for (int i = 0; i < WaveSpawners.Length; i++)
            {
                WaveSpawners[i].Complete();
            }
        }

        private void ShuffleDeck()
        {
            Deck.Clear();
            for (int i = 0; i < WaveSpawners.Length; i++)
            {
                Deck.Add(i);
            }

            Deck.Shuffle();
        }

        private void StartSpawnCharacters()
        {
            if (m_waveCoroutine == null)
            {
                // The null check keeps a repeated StartWave from running a second spawn coroutine.
                // The handle is cleared when the loop finishes or when StopWave runs.
                m_waveCoroutine = StartCoroutine(ProcessSpawnCharacters());
            }
        }

        private IEnumerator ProcessSpawnCharacters()
        {
            var wait = new WaitForFixedUpdate();
            for (int i = 0; i < SpawnCount; i++)
            {
                int spawnerNum = Deck.Get(i);
                WaveSpawners[spawnerNum].Incomplete();
                WaveSpawners[spawnerNum].StartSpawn();

                // Waiting one physics step between spawners spreads the spawns out instead of
                // starting them all in one frame.
                yield return wait;
            }

            m_waveCoroutine = null;
        }

        public void CallStartWaveCallback()
        {
            if (Sequence != null)
            {
                Sequence.CallStartSequenceCallback();
            }
        }

        public void CallEndWaveCallback()
        {
            if (Sequence != null)
            {
                Sequence.CallEndSequenceCallback();
            }
        }
    }
}
