/*
 * Keeps at most one character alive at its position. On start it waits SpawnDelayTime, spawns a
 * spawn-point effect, waits 70% of that effect's duration, then spawns a random monster from
 * Monsters. When that character dies, the reference is cleared and the same sequence runs again.
 * This loop continues for as long as spawns succeed.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    public class CharacterSpawnerInDev : XBehaviour, ICharacterSpawner {
        public CharacterNames[] Monsters;
        public float SpawnDelayTime;

        [SerializeField]
        private Character spawnedCharacter;

        // 소환 연출 VFX
        private const string SpawnVFXName = "fx_monster_spawnpoint";
        /// <summary>
        /// Fraction of the effect's duration to wait; for example, a 2 second effect delays the
        /// spawn by 1.4 seconds.
        /// </summary>
        private const float SpawnDelayRatioOnDurationVFX = 0.7f;

        public Character SpawnedCharacter {
            get { return spawnedCharacter; }
        }

        protected override void OnStart() {
            base.OnStart();
            StartSpawn();
        }

        public void StartSpawn() {
            StartCoroutine(ProcessSpawn());
        }

        /// <summary>
        /// TrySpawn is checked once, before both waits. The slot is only taken when DoSpawn assigns
        /// spawnedCharacter.
        /// </summary>
        IEnumerator ProcessSpawn() {
            if (TrySpawn()) {
                if (Mathf.Approximately(0f, SpawnDelayTime) == false) {
                    yield return new WaitForSeconds(SpawnDelayTime);
                }

                float spawnVFXDelayTime = SpawnVFX();
                if (Mathf.Approximately(0f, spawnVFXDelayTime) == false) {
                    yield return new WaitForSeconds(spawnVFXDelayTime);
                }

                DoSpawn();
            }
        }

        public bool TrySpawn() {
            if (Monsters == null) {
                return false;
            }
            if (Monsters.Length == 0) {
                return false;
            }

            // A live spawn blocks new attempts until its death clears the reference.
            if (spawnedCharacter != null) {
                return false;
            }
            return true;
        }

        public void DoSpawn() {
            CharacterNames spawnCharacterNames = PickSpawnCharacterName();
            string prefabName = spawnCharacterNames.ToString();
            if (string.IsNullOrEmpty(prefabName) == false) {
                // The reference is stored immediately, and the death hook is added a frame later.
                spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);
                if (spawnedCharacter != null) {
                    bool facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);
                    CoroutineNextFrame(() => {
                        OnSpawnCharacter();
                    });
                } else {
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", spawnCharacterNames.ToLogString());
                }
            } else {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", spawnCharacterNames.ToLogString());
            }
        }

        CharacterNames PickSpawnCharacterName() {
            int roundIndex = Random.Range(0, Monsters.Length);
            return Monsters[roundIndex];
        }

        void OnSpawnCharacter() {
            RegisterDieCallback();
        }

        void RegisterDieCallback() {
            if (spawnedCharacter != null) {
                spawnedCharacter.RegisterDieCallback(OnMonsterCharacterDied);
            }
        }

        /// <summary>
        /// Restarting here is what makes the spawner respawn. A failed prefab spawn leaves the
        /// reference null, with no death to restart the loop.
        /// </summary>
        protected void OnMonsterCharacterDied(Character diedCharacter) {
            if (spawnedCharacter != null && spawnedCharacter == diedCharacter) {
                spawnedCharacter = null;
                StartSpawn();
            }
        }

        bool GetSpawnFacingRight() {
            return localScale.x > 0f;
        }

        /// <summary>
        /// Returns the extra wait in seconds. It returns 0 when the effect name is empty, the
        /// prefab cannot be spawned, or the effect has no positive duration, so the spawn is not
        /// delayed.
        /// </summary>
        private float SpawnVFX() {
            if (string.IsNullOrEmpty(SpawnVFXName)) {
                return 0f;
            }

            AutoDespawn vfx = ResourceManager.SpawnPrefab<AutoDespawn>(SpawnVFXName, position);
            if (vfx == null) {
                return 0f;
            }

            if (vfx.Duration <= 0f) {
                return 0f;
            }

            return SpawnDelayRatioOnDurationVFX * vfx.Duration;
        }
    }
}
