/*
 * Spawns a single drone character named by droneName after an optional delay, facing the way the
 * spawner's x scale points, and lets the game data register or select that drone by its TID. It
 * keeps no completion flags. TrySpawn only checks that no drone is held, so StartSpawn does
 * nothing once a drone exists.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ObmeRix
{
    public class DroneSpawner : XBehaviour, ICharacterSpawner
    {
        [LabelText("캐릭터 종류")] public CharacterNames droneName;
        [LabelText("생성 딜레이 시간")] public float SpawnDelayTime;

        // Variables
        private Character spawnedCharacter;

        // Property

        public Character SpawnedCharacter
        {
            get { return spawnedCharacter; }
        }

        public bool TrySpawn()
        {
            // Nothing in this class clears spawnedCharacter, so after one successful spawn every
            // later attempt is refused.
            return spawnedCharacter == null;
        }

        public void StartSpawn()
        {
            StartCoroutine(ProcessSpawn(SpawnDelayTime));
        }

        private IEnumerator ProcessSpawn(float delayTime)
        {
            if (!Mathf.Approximately(0f, delayTime))
            {
                yield return new WaitForSeconds(delayTime);
            }

            if (TrySpawn())
            {
                DoSpawn();
            }
        }

        public void DoSpawn()
        {
            string prefabName = droneName.ToString();

            if (string.IsNullOrEmpty(prefabName))
            {
                Log.Error("드론를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", LogString.ToLogString(droneName));
                return;
            }

            spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);

            // A failed load leaves spawnedCharacter null, so a later StartSpawn can retry.
            if (spawnedCharacter == null)
            {
                Log.Error("드론를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", LogString.ToLogString(droneName));
                return;
            }

            var facingRight = GetSpawnFacingRight();
            spawnedCharacter.ForceSetFlip(facingRight);
        }

        private bool GetSpawnFacingRight()
        {
            return 0 < localScale.x;
        }

        // 상태 함수

        public void AddDrone()
        {
            // Needs a spawned drone, since the TID is read from it. The add is skipped when the
            // TID is already recorded, so repeated calls add it only once.
            if (!GameApp.data.drone.ContainsKey(spawnedCharacter.TID))
            {
                GameApp.data.drone.Add(spawnedCharacter.TID);
            }
        }

        public void SelectDrone()
        {
            // Selects only a drone already recorded, so AddDrone has to run first.
            if (GameApp.data.drone.ContainsKey(spawnedCharacter.TID))
            {
                GameApp.data.drone.Select(spawnedCharacter.TID);
            }
        }
    }
}
