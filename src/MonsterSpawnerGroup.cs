using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// The stage spawners of one group, started together after a delay. Each death in the group
    /// asks the parent MonsterSpawnerGroups whether everything it spawned is dead.
    /// </summary>
    public class MonsterSpawnerGroup : XBehaviour
    {
        public MonsterSpawnerGroups Groups;
        public CharacterSpawnerInStage[] Spawners;

        public bool IsSpawned;

        private Coroutine m_spawnCoroutine;

        protected override void OnInit()
        {
            base.OnInit();

            if (Groups == null)
            {
                Groups = this.FindFirstParentCompnent<MonsterSpawnerGroups>();
            }

            // Spawners placed under the group are used when none are assigned.
            if (Spawners == null || Spawners.Length == 0)
            {
                Spawners = GetComponentsInChildren<CharacterSpawnerInStage>();
            }

            for (int i = 0; i < Spawners.Length; i++)
            {
                if (Spawners[i] != null)
                {
                    Spawners[i].RegisterOnDieCharacterEvent(OnDieCharacterInSpawner);
                }
            }
        }

        /// <summary>
        /// Starts every spawner of the group after delayTime seconds. A group spawns only once.
        /// </summary>
        public void Spawn(float delayTime)
        {
            if (IsSpawned || m_spawnCoroutine != null)
            {
                return;
            }

            if (!ActiveInHierarchy)
            {
                Log.Error("Failed to spawn monster spawner group. The group is not active. {0}", this.GetHierarchyPath());
                return;
            }

            m_spawnCoroutine = StartCoroutine(ProcessSpawn(delayTime));
        }

        private IEnumerator ProcessSpawn(float delayTime)
        {
            if (delayTime > 0f)
            {
                yield return new WaitForSeconds(delayTime);
            }

            for (int i = 0; i < Spawners.Length; i++)
            {
                if (Spawners[i] != null)
                {
                    Spawners[i].StartSpawn();
                }
            }

            IsSpawned = true;
            m_spawnCoroutine = null;
        }

        /// <summary>
        /// True once the group has spawned and every spawner's character has died.
        /// </summary>
        public bool CheckAllSpawnedCharacterDied()
        {
            if (!IsSpawned)
            {
                return false;
            }

            for (int i = 0; i < Spawners.Length; i++)
            {
                if (Spawners[i] == null)
                {
                    continue;
                }

                if (!Spawners[i].CheckCompleted())
                {
                    return false;
                }
            }

            return true;
        }

        private void OnDieCharacterInSpawner()
        {
            if (Groups != null)
            {
                Groups.RefreshCompleted();
            }
        }
    }
}
