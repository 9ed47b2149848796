/*
 * Coordinates the monster spawner group sets found under it for a kill-all-monsters mission. Setup
 * despawns the whole manager when progress shows the battle is ready, started, rewarded or ended,
 * and otherwise announces the mission start on the next frame. RefreshCompleted checks that every
 * set's spawned characters are dead, then unlocks the stage port and announces mission success, or
 * falls back to a despawn callback.
 */
using UnityEngine;

namespace ObmeRix
{
    public class MonsterSpawnerManager : XBehaviour
    {
        public MonsterSpawnerGroups[] SpawnerGroups;
        public XEvent DespawnCharacterInAllGroupCallback;

        private bool isDespawned;

        protected override void OnInit()
        {
            base.OnInit();

            // The inspector array is replaced with the MonsterSpawnerGroups components found on
            // this object and its children at init time.
            SpawnerGroups = GetComponentsInChildren<MonsterSpawnerGroups>();
        }

        public void Setup()
        {
            if (GameApp.data.progress.IsBattleReady)
            {
                Despawn();
                return;
            }
            if (GameApp.data.progress.IsBattleStart)
            {
                Despawn();
                return;
            }
            if (GameApp.data.progress.IsGetReward)
            {
                Despawn();
                return;
            }
            if (GameApp.data.progress.IsBattleEnd)
            {
                Despawn();
                return;
            }

            // isDespawned may already be true from an earlier Despawn call, in which case Setup
            // sends no mission.
            if (!isDespawned)
            {
                CoroutineNextFrame(SendMissionOnSetup);
            }
        }

        public void Despawn()
        {
            isDespawned = true;
            SetActive(false);
        }

        public bool CheckDespawned()
        {
            return isDespawned;
        }

        public bool CheckAllSpawnedCharacterDied()
        {
            for (int i = 0; i < SpawnerGroups.Length; ++i)
            {
                if (SpawnerGroups[i] == null)
                {
                    // Empty slots are skipped, so with every slot empty the method returns true.
                    continue;
                }

                if (!SpawnerGroups[i].CheckAllSpawnedCharacterDied())
                {
                    return false;
                }
            }

            return true;
        }

        public void RefreshCompleted()
        {
            if (isDespawned)
            {
                // After Despawn, completion is refused so that no unlock or success event follows
                // a despawned manager.
                Log.Error("Monster Spawner Manager - Failed to Refresh Completed. monster spawner manager is despawned.");
                return;
            }

            if (CheckAllSpawnedCharacterDied())
            {
                OnCompletedGroups();
            }
        }

        private void OnCompletedGroups()
        {
            if (GameApp.port != null)
            {
                GameApp.port.Unlock();
                // Success is sent a frame later, matching the start mission that Setup sends.
                CoroutineNextFrame(SendMissionOnComplete);
            }
            else if (DespawnCharacterInAllGroupCallback != null)
            {
                DespawnCharacterInAllGroupCallback.Invoke();
            }
            else
            {
                Log.Error("stage port is not setting. and despawn callback is null. {0}", this.GetHierarchyPath());
            }
        }

        #region Mission

        private void SendMissionOnSetup()
        {
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_START, BattleMissions.KillAllMonsters);
        }

        private void SendMissionOnComplete()
        {
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.KillAllMonsters);
        }
        #endregion
    }
}
