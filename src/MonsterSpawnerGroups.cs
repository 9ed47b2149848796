/*
 * A set of monster spawner groups tied to a stage section and reporting to a manager. StartSpawn
 * starts every group with staggered delays and marks the set spawned. RefreshCompleted, once all
 * spawned characters have died, marks the set completed, has the manager re-check, and completes
 * the section when all its groups are done. Subsidiary sets hide themselves when the stage ends.
 */
using UnityEngine;

namespace ObmeRix
{
    public class MonsterSpawnerGroups : XBehaviour
    {
        public MonsterSpawnerManager Manager;
        public MonsterSpawnerGroup[] SpawnerGroups;
        public StageSection Section;
        public float IntervalTime;
        public bool IsSpawned;
        public bool IsCompleted;
        public bool IsReadyToSpawn = false;
        /// <summary>
        /// Subsidiary sets subscribe to STAGE_ENDED; register and unregister both read this flag,
        /// so it must hold the same value at both times.
        /// </summary>
        public bool IsSubsidiary;

        protected override void OnStart()
        {
            base.OnStart();
            IsSpawned = false;
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            if (IsSubsidiary)
            {
                GlobalEvent.Register(GlobalEventType.STAGE_ENDED, OnStageEnded);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (IsSubsidiary)
            {
                GlobalEvent.Unregister(GlobalEventType.STAGE_ENDED, OnStageEnded);
            }
        }

        private void OnStageEnded()
        {
            SetActive(false);
        }

        public void ActivateSection()
        {
            if (Section != null)
            {
                Section.ActivateSection();
            }
        }

        public void StartSpawn()
        {
            if (SpawnerGroups != null)
            {
                for (int i = 0; i < SpawnerGroups.Length; ++i)
                {
                    Spawn(i);
                }
                IsSpawned = true;
            }
        }

        private void Spawn(int groupIndex)
        {
            if (SpawnerGroups != null && SpawnerGroups.Length > groupIndex)
            {
                // For example, IntervalTime 0.5 gives groups 0, 1 and 2 delays of 0, 0.5 and 1.
                float time = IntervalTime * groupIndex;
                SpawnerGroups[groupIndex].Spawn(time);
            }
        }

        public bool CheckAllSpawnedCharacterDied()
        {
            // Before StartSpawn this returns false, so an unspawned set never counts as cleared;
            // after it, a single group with a living character is enough to return false.
            if (IsSpawned)
            {
                if (SpawnerGroups != null)
                {
                    for (int i = 0; i < SpawnerGroups.Length; ++i)
                    {
                        if (!SpawnerGroups[i].CheckAllSpawnedCharacterDied())
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            return false;
        }

        public void RefreshCompleted()
        {
            if (CheckAllSpawnedCharacterDied())
            {
                IsCompleted = true;

                if (Manager != null)
                {
                    Manager.RefreshCompleted();
                }

                if (Section != null)
                {
                    if (Section.CheckAllMonsterSpawnerGroupsAreComplete())
                    {
                        Section.CompleteSection();
                    }
                }
            }
        }
    }
}
