/*
 * Spawns one monster at a randomly shifted point after a delay, trying the elite list first and
 * falling back to the regular list, then tracks whether that monster has spawned and died.
 * StartSpawn runs ProcessSpawn, which waits SpawnDelayTime, checks TryEliteSpawn and then
 * TrySpawn, spawns an effect and waits 70% of its duration, then calls DoEliteSpawn or DoSpawn.
 * One frame after the prefab appears, a death callback is registered and, if enabled, the
 * character starts moving toward FollowPoint. A death sets isCompleted and fires the single group
 * callback, and CheckCompleted reports true only when both isSpawned and isCompleted are set.
 */
using System;
using System.Collections;
using ObmeRix.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class CharacterSpawnerInRoom : XBehaviour, ICharacterSpawner
    {
        [LabelText("생성할 몬스터")] public CharacterNames[] Monsters;
        /// <summary>
        /// Checked before Monsters: whenever this list has at least one entry and the spawner is
        /// idle, the spawn comes from here and Monsters is not used.
        /// </summary>
        [LabelText("생성할 엘리트 몬스터")] public CharacterNames[] EliteMonsters;

        [LabelText("생성되기까지 딜레이 시간")] public float SpawnDelayTime;
        /// <summary>
        /// Half-extents of the random offset. Each axis gets a value in [-size, size], so (2, 1)
        /// can move the spawner up to 2 units sideways and 1 vertically; a zero vector leaves the
        /// position unchanged.
        /// </summary>
        [LabelText("스폰 영역 사이즈")] public Vector2 RandomSpawnAreaSize;

        [LabelText("생성 후 포인트 따라가기")] public bool UseFollowOnSpawn = false;
        [LabelText("액션의 시작 좌표")] public Transform FollowPoint;
        /// <summary>
        /// When true, the character moves once to where FollowPoint stood at spawn time; when
        /// false, it keeps following the Transform itself.
        /// </summary>
        [LabelText("포인트 좌표만 따라가기")] public bool UseFollowPosition = false;
        [LabelText("따라가기를 완료시킬 거리")] public float MinDistanceToOwner;
        [LabelText("따라가기가 완료됐을 때")] public XEvent OnFollowCompletedCallback;

        /// <summary>
        /// Holds at most one listener, because RegisterOnDieCharacterEvent builds a new event on
        /// each call.
        /// </summary>
        private XEvent OnDiedCallbackInGroup;

        // Variables
        [SerializeField, LabelText("생성된 캐릭터")]
        private Character spawnedCharacter;

        /// <summary>
        /// Set only after a prefab has actually been spawned. A failed spawn leaves it false, so
        /// CheckCompleted stays false for a spawner that never produced a character.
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

            // The random offset moves the spawner itself at init, so the spawn effect and the
            // character both use the shifted position.
            SetSpawnPosition();
        }

        // 생성 함수

        public void StartSpawn()
        {
            // Returns at once and the spawn happens later inside the coroutine, so
            // SpawnedCharacter is still null right after this call.
            StartCoroutine(ProcessSpawn(SpawnDelayTime));
        }

        private const string SpawnVFXName = "fx_monster_spawnpoint";
        /// <summary>
        /// Fraction of the effect's Duration to wait before the character appears. For example, a 2
        /// s effect gives a 1.4 s wait.
        /// </summary>
        private const float SpawnDelayRatioOnDurationVFX = 0.7f;
        private IEnumerator ProcessSpawn(float delayTime)
        {
            // A zero delay skips the wait entirely, so the spawn checks run in the same call that
            // started the coroutine.
            if (!Mathf.Approximately(0f, delayTime))
            {
                yield return new WaitForSeconds(delayTime);
            }

            var vfxDelayTime = 0f;

            // The elite path has priority. The else-if is reached when the elite list is null or
            // empty, or when the spawner is already completed or already holds a character; in the
            // last two cases TrySpawn refuses as well.
            if (TryEliteSpawn())
            {
                // The effect is spawned before the wait, so it plays while the character is still
                // absent and the character appears partway through it.
                vfxDelayTime = SpawnVFX();

                // SpawnDelayTime == 0f 이면, ProcessSpawn이 한프레임에 실행
                if (!Mathf.Approximately(0f, vfxDelayTime))
                {
                    yield return new WaitForSeconds(vfxDelayTime);
                }

                DoEliteSpawn();
            }
            else if (TrySpawn())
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
                // Neither list could spawn. Marking the spawner complete makes both Try methods
                // refuse from now on, but isSpawned keeps its value, so CheckCompleted can still
                // be false.
                Log.Error("어떤 캐릭터도 생성하지 못했습니다. {0}", spawnedCharacter != null ? (object)spawnedCharacter.SID : this.GetHierarchyPath());
                Complete();
            }
        }

        /// <summary>
        /// Gate for a regular spawn. It returns false, with a warning, for a null or empty list, a
        /// completed spawner, or one that already holds a character.
        /// </summary>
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

            if (isCompleted)
            {
                LogWarning("스포너가 완료상태입니다. {0}", this.GetHierarchyPath());
                return false;
            }

            // Nothing in this class sets spawnedCharacter back to null, so each spawner produces
            // at most one character.
            if (spawnedCharacter != null)
            {
                LogWarning("이미 캐릭터를 생성한 스포너입니다. {0}", spawnedCharacter.SID);
                return false;
            }

            return true;
        }

        public void DoSpawn()
        {
            // The int overload of Random.Range excludes the upper bound, so with three entries the
            // index is 0, 1 or 2. This needs Monsters to be non-empty, which TrySpawn checks.
            int randIndex = UnityEngine.Random.Range(0, Monsters.Length);
            var characterName = Monsters[randIndex];
            // The enum member's name is used directly as the prefab name passed to
            // ResourceManager.
            var prefabName = characterName.ToString();

            if (!string.IsNullOrEmpty(prefabName))
            {
                spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);

                if (spawnedCharacter != null)
                {
                    var facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);

                    // Registering the death callback and starting to follow are deferred by one
                    // frame, while isSpawned below is set right away.
                    CoroutineNextFrame(() =>
                    {
                        OnSpawnCharacter();
                    });

                    isSpawned = true;
                }
                else
                {
                    // After a failed load the spawner stays empty and not completed, so a later
                    // StartSpawn passes TrySpawn and tries again.
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", LogString.ToLogString(characterName));
                }
            }
            else
            {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", LogString.ToLogString(characterName));
            }
        }

        // EliteSpawn

        public bool TryEliteSpawn()
        {
            if (EliteMonsters == null)
            {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (EliteMonsters.Length == 0)
            {
                LogWarning("생성하는 캐릭터가 설정되지 않았습니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (isCompleted)
            {
                LogWarning("스포너가 완료상태입니다. {0}", this.GetHierarchyPath());
                return false;
            }

            if (spawnedCharacter != null)
            {
                LogWarning("이미 캐릭터를 생성한 스포너입니다. {0}", spawnedCharacter.SID);
                return false;
            }

            return true;
        }

        public void DoEliteSpawn()
        {
            // Same flow as DoSpawn but drawing from EliteMonsters. A change to one method usually
            // needs the same change in the other.
            int randIndex = UnityEngine.Random.Range(0, EliteMonsters.Length);
            var characterName = EliteMonsters[randIndex];
            var prefabName = characterName.ToString();

            if (!string.IsNullOrEmpty(prefabName))
            {
                spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, position);

                if (spawnedCharacter != null)
                {
                    var facingRight = GetSpawnFacingRight();
                    spawnedCharacter.ForceSetFlip(facingRight);

                    CoroutineNextFrame(() =>
                    {
                        OnSpawnCharacter();
                    });

                    isSpawned = true;
                }
                else
                {
                    Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", LogString.ToLogString(characterName));
                }
            }
            else
            {
                Log.Error("캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", LogString.ToLogString(characterName));
            }
        }

        // 상태 함수

        private void OnSpawnCharacter()
        {
            // The death callback is registered before following starts. Both steps run on the
            // deferred frame after the spawn.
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
        /// Called through the spawned character's die callback. It sets completion even when
        /// spawnedCharacter is null and notifies the group afterwards, so listeners already see
        /// isCompleted as true.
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
        /// Sets up the character's physics controller to move toward FollowPoint. It does nothing
        /// when no character has spawned or FollowPoint is unset.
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

                // The follow counts as finished within MinDistanceToOwner of the target, and
                // OnFollowCompleted then forwards it to the inspector event.
                spawnedCharacter.physicsController.MinDistanceToOwner = MinDistanceToOwner;
                spawnedCharacter.physicsController.SetFollowCompletedEvent(OnFollowCompleted);
                // Turns the character toward the point. At x = 1 with FollowPoint at x = 4 the
                // result is true, so it faces right.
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
            // Each call replaces the event, so only the latest callback is invoked when the
            // character dies.
            OnDiedCallbackInGroup = new XEvent();
            OnDiedCallbackInGroup.AddListener(callback);
        }

        /// <summary>
        /// A positive x scale on the spawner makes the character face right, and a mirrored spawner
        /// with a negative x scale makes it face left.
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

                // For example, with a size of (2, 1) the offset might be (-1.3, 0.4), added to the
                // spawner's own position.
                position += new Vector3(randomPosX, randomPosY);
            }
        }

        /// <summary>
        /// Spawns the effect at the spawner and returns how long to hold back the character. Every
        /// failure path returns 0, so the character then appears without waiting.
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

            // A non-positive Duration gives no delay rather than a zero or negative wait.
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
            // Clears only isCompleted. spawnedCharacter and isSpawned are kept, so TrySpawn still
            // refuses while a character is held.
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
            // Both flags are required. A spawner marked complete after a failed spawn has
            // isSpawned false and reports not completed.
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
