/*
 * Drives a single-boss wave. StartWave fires the sequence start callback and then, if a boss
 * character is assigned, waits the room's BattleDelayTime and force-spawns it. The boss-death
 * global event is subscribed only when SpawnedCharacter is already set at registration time. A
 * death whose SID matches the assigned boss ends the room's battle. StopWave and ClearWave do
 * nothing for this wave type.
 */
using System.Collections;
using UnityEngine;


namespace ObmeRix
{
    public class BossWave : XBehaviour, IWave
    {
        public XRoom Room;
        public WaveSequence Sequence;

        public Deck<int> Deck = new Deck<int>();
        public Character SpawnedCharacter;

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // The check runs at registration time, so a boss assigned afterwards gets no death
            // subscription from here.
            if (SpawnedCharacter != null)
            {
                GlobalEvent<BossCharacter>.Register(
                    GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossMonsterDied);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (SpawnedCharacter != null)
            {
                GlobalEvent<BossCharacter>.Unregister(
                    GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossMonsterDied);
            }
        }

        public void StartWave()
        {
            CallStartWaveCallback();
            StartSpawnCharacter();
        }

        public void EndWave()
        {
            CallEndWaveCallback();
        }

        public void StopWave()
        {
        }

        public void ClearWave()
        {
        }

        /// <summary>
        /// Switches the boss's animator to battle-ready. If the boss has no target yet and a player
        /// exists, it also aims the boss at the player's vital. Without an assigned boss the method
        /// returns at once.
        /// </summary>
        public void SetBattleReady()
        {
            if (SpawnedCharacter == null)
            {
                return;
            }

            if (SpawnedCharacter.characterAnimator != null)
            {
                SpawnedCharacter.characterAnimator.UpdateBattleReady(true);
            }

            if (SpawnedCharacter.TargetCharacter == null &&
                CharacterManager.playerCharacter != null)
            {
                SpawnedCharacter.SetTargetVital(CharacterManager.playerCharacter.MyVital);
            }
        }

        private void StartSpawnCharacter()
        {
            if (SpawnedCharacter != null)
            {
                StartCoroutine(ProcessSpawnCharacter());
            }
        }

        private IEnumerator ProcessSpawnCharacter()
        {
            // A delay of zero, within float tolerance, skips the wait. Since a coroutine runs
            // synchronously up to its first yield, the boss then spawns inside the StartWave call
            // itself.
            if (!Mathf.Approximately(0, Room.BattleDelayTime))
            {
                yield return new WaitForSeconds(Room.BattleDelayTime);
            }

            SpawnedCharacter.ForceSpawn();
        }


        protected void OnBossMonsterDied(BossCharacter bossCharacter)
        {
            // Matching by SID ties the end of battle to this wave's own boss; deaths of any other
            // boss are ignored.
            if (SpawnedCharacter != null && bossCharacter.SID == SpawnedCharacter.SID)
            {
                Room.EndBattle();
            }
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
