/*
 * Spawns one monster picked at random from Monsters at a randomly shifted point after a delay, and
 * records whether it has spawned and died. StartSpawn runs ProcessSpawn, which waits
 * SpawnDelayTime, checks TrySpawn, spawns an effect, waits 70% of its duration and calls DoSpawn;
 * if the check fails, the spawner is marked complete. One frame after a successful spawn, the
 * death callback is registered and optional following begins. A death sets isCompleted and fires
 * the single group callback.
 */
using System;
using System.Collections;
using ObmeRix.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class CharacterSpawnerInStage : XBehaviour, ICharacterSpawner
    {
        [LabelText("생성할 몬스터")] public CharacterNames[] Monsters;
        [LabelText("생성할 몬스터 이름(PlayerPrefs)")] public string MonstersString;

        [LabelText("생성되기까지 딜레이 시간")] public float SpawnDelayTime;
        /// <summary>
        /// Each axis of the offset is drawn from [-size, size]; (0, 0) keeps the spawner where it
        /// was placed.
        /// </summary>
        [LabelText("스폰 영역 사이즈")] public Vector2 RandomSpawnAreaSize;

        [LabelText("생성 후 포인트 따라가기")] public bool UseFollowOnSpawn = false;
        [LabelText("액션의 시작 좌표")] public Transform FollowPoint;
        /// <summary>
        /// When true, the character heads once to FollowPoint's position at spawn time; when false,
        /// it tracks the moving Transform.
        /// </summary>
        [LabelText("포인트 좌표만 따라가기")] public bool UseFollowPosition = false;
        [LabelText("따라가기를 완료시킬 거리")] public float MinDistanceToOwner;
        [LabelText("따라가기가 완료됐을 때")] public XEvent OnFollowCompletedCallback;

        /// <summary>
        /// Replaced on every RegisterOnDieCharacterEvent call, so only one listener is held.
        /// </summary>
        private XEvent OnDiedCallbackInGroup;

        // Variables
        [SerializeField, LabelText("생성된 캐릭터")]
        private Character spawnedCharacter;

        /// <summary>
        /// Set only when a prefab has actually been spawned, which CheckCompleted requires along
        /// with isCompleted.
        /// </summary>
        [SerializeField, LabelText("생성 완료")] private bool isSpawned;
        [SerializeField, LabelText("완료상태")] private bool isCompleted;

        // Property

        public Character SpawnedCharacter
        {
            get { return spawnedCharacter; }
        }

        // 이벤트 함수

        protected override void OnInit()
        {
            base.OnInit();

            // The spawner's own position is shifted once here, and both the effect and the
            // character use it later.
            SetSpawnPosition();
        }

        // 생성 함수

        public void StartSpawn()
        {
            // The spawn is asynchronous, so SpawnedCharacter stays null until the coroutine
            // reaches DoSpawn.
            StartCoroutine(ProcessSpawn(SpawnDelayTime));
        }

        private const string SpawnVFXName = "fx_monster_spawnpoint";
        /// <summary>
        /// With an effect Duration of 1 s, the character appears 0.7 s after the effect starts.
        /// </summary>
        private const float SpawnDelayRatioOnDurationVFX = 0.7f;
        private IEnumerator ProcessSpawn(float delayTime)
        {
            // A zero delay means no wait, so the checks run right away.
            if (!Mathf.Approximately(0f, delayTime))
            {
                yield return new WaitForSeconds(delayTime);
            }

            var vfxDelayTime = 0f;
            // The effect is spawned first and the character follows after 70% of the effect's
            // duration.
            if (TrySpawn())
            {
                vfxDelayTime = SpawnVFX();

                if (!Mathf.Approximately(0f, vfxDelayTime))
                {
                    yield return new WaitForSeconds(vfxDelayTime);
                }

                DoSpawn();
            }
            else
            {
                // Marking complete makes later TrySpawn calls refuse, while isSpawned keeps its
                // value, so CheckCompleted can still be false.
                Log.Error("어떤 캐릭터도 생성하지 못했습니다. {0}", spawnedCharacter != null ? (object)spawnedCharacter.SID : this.GetHierarchyPath());
                Complete();
            }
        }

        public bool TrySpawn()
        {
            if (Monsters == null)
            {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (Monsters.Length == 0)
            {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            // A completed spawner refuses until Incomplete clears the flag.
            if (isCompleted)
            {
                LogWarning("스포너가 완료상태입니다. {0}", this.GetHierarchyPath());
                return false;
            }

            // Nothing in this class clears spawnedCharacter, so at most one character is produced
            // per spawner.
            if (spawnedCharacter != null)
            {
                LogWarning("이미 캐릭터를 생성한 스포너입니다. {0}", spawnedCharacter.SID);
                return false;
            }

            return true;
        }

        public void DoSpawn()
        {
            // The pick needs a non-empty Monsters array, which TrySpawn has checked before this is
            // reached.
            CharacterNames spawnCharacterName = PickSpawnCharacterName();
            var prefabName = spawnCharacterName.ToString();

            if (!string.IsNullOrEmpty(prefabName))
            {
                // The enum name serves as the prefab key.
                spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);

                if (spawnedCharacter != null)
                {
                    var facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);

                    // The death callback and following are set up one frame later, while isSpawned
                    // is set immediately below.
                    CoroutineNextFrame(() =>
                    {
                        OnSpawnCharacter();
                    });

                    isSpawned = true;
                }
                else
                {
                    // The spawner stays empty and not completed, so a later StartSpawn can try
                    // again.
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}",
                        LogString.ToLogString(spawnCharacterName));
                }
            }
            else
            {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", LogString.ToLogString(spawnCharacterName));
            }
        }

        private CharacterNames PickSpawnCharacterName()
        {
            // The upper bound is excluded, so with four entries the index falls in 0 to 3, each
            // equally likely.
            int nameIndex = UnityEngine.Random.Range(0, Monsters.Length);
            return Monsters[nameIndex];
        }

        // 상태 함수

        private void OnSpawnCharacter()
        {
            RegisterDieCallback();

            if (UseFollowOnSpawn)
            {
                Follow();
            }
        }

        private void RegisterDieCallback()
        {
            if (spawnedCharacter != null)
            {
                spawnedCharacter.RegisterDieCallback(OnMonsterCharacterDied);
            }
        }

        /// <summary>
        /// Completion is set even when no character is recorded, and the group callback fires after
        /// it.
        /// </summary>
        protected void OnMonsterCharacterDied(Character diedCharacter)
        {
            if (spawnedCharacter == null)
            {
                Log.Error("캐릭터가 사망했습니다. {0}({1}). 등록된 캐릭터가 없습니다.", diedCharacter.GetHierarchyPath(), diedCharacter.SID.ToString());
            }

            Complete();

            CallbackSpawnedCharacterDied();
        }

        private void CallbackSpawnedCharacterDied()
        {
            if (OnDiedCallbackInGroup != null)
            {
                OnDiedCallbackInGroup.Invoke();
            }
        }

        /// <summary>
        /// Needs both a spawned character and a FollowPoint; otherwise nothing is set up.
        /// </summary>
        private void Follow()
        {
            if (spawnedCharacter == null)
            {
                return;
            }

            if (FollowPoint != null)
            {
                if (UseFollowPosition)
                {
                    spawnedCharacter.physicsController.UseOnceFollowing = true;
                    spawnedCharacter.physicsController.SetTargetToFollow(FollowPoint.position);
                }
                else
                {
                    spawnedCharacter.physicsController.UseFollowing = true;
                    spawnedCharacter.physicsController.SetTargetToFollow(FollowPoint);
                }

                // Following ends within MinDistanceToOwner of the target, and OnFollowCompleted
                // then forwards to the inspector event.
                spawnedCharacter.physicsController.MinDistanceToOwner = MinDistanceToOwner;
                spawnedCharacter.physicsController.SetFollowCompletedEvent(OnFollowCompleted);
                // Faces right when the character is left of the point, for example at x = -2
                // against 3.
                spawnedCharacter.ForceSetFlip(spawnedCharacter.position.x < FollowPoint.position.x);
            }
        }

        private void OnFollowCompleted()
        {
            if (OnFollowCompletedCallback != null)
            {
                OnFollowCompletedCallback.Invoke();
            }
        }

        public void RegisterOnDieCharacterEvent(UnityAction callback)
        {
            // Each call creates a new event, so an earlier callback is dropped.
            OnDiedCallbackInGroup = new XEvent();
            OnDiedCallbackInGroup.AddListener(callback);
        }

        /// <summary>
        /// A negative x scale on the spawner makes the character spawn facing left.
        /// </summary>
        private bool GetSpawnFacingRight()
        {
            // 캐릭터 생성 시 좌우 방향 결정
            return 0 < localScale.x;
        }

        private void SetSpawnPosition()
        {
            if (!VectorEx.IsZero(RandomSpawnAreaSize))
            {
                var randomPosX = UnityEngine.Random.Range(-RandomSpawnAreaSize.x, RandomSpawnAreaSize.x);
                var randomPosY = UnityEngine.Random.Range(-RandomSpawnAreaSize.y, RandomSpawnAreaSize.y);

                // For example, a size of (3, 0) only moves the spawner sideways, by up to 3 units
                // either way.
                position += new Vector3(randomPosX, randomPosY);
            }
        }

        /// <summary>
        /// Returns 0 when the effect cannot be spawned or has no positive Duration, so the
        /// character appears without waiting.
        /// </summary>
        private float SpawnVFX()
        {
            // 캐릭터 생성시 VFX 출력
            if (string.IsNullOrEmpty(SpawnVFXName))
            {
                return 0f;
            }

            var vfxInstance = ResourceManager.SpawnPrefab<AutoDespawn>(SpawnVFXName, position);

            if (vfxInstance == null)
            {
                return 0f;
            }

            if (vfxInstance.Duration <= 0f)
            {
                return 0f;
            }

            // VFX 지속시간의 70%를 캐릭터 출현 딜레이 시간으로 설정
            return SpawnDelayRatioOnDurationVFX * vfxInstance.Duration;
        }

        // 상태 함수

        /// <summary> 미생성 상태로 재설정 </summary>
        public void Incomplete()
        {
            // Only the completion flag is cleared, and a held character still blocks TrySpawn.
            isCompleted = false;
        }

        /// <summary> 생성 완료 </summary>
        public void Complete()
        {
            isCompleted = true;
        }

        /// <summary> 완료상태 확인 </summary>
        public bool CheckCompleted()
        {
            // A spawner completed by a failed spawn has isSpawned false and therefore reports
            // false.
            if (isSpawned && isCompleted)
            {
                return true;
            }

            return false;
        }

        // 로깅 함수

        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Character, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Character, format, args);
        }
    }
}
