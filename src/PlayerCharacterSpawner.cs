/*
 * Spawns the player character from the current character and weapon data, respawns it after a
 * revive event and re-creates it when the weapon changes. The spawned instance is read from
 * CharacterManager.playerCharacter rather than stored in a field, so TrySpawn and the other
 * members all go through that. DoSpawn builds the prefab name from the character and weapon names
 * and spawns at the stored revive position, or at the spawner when none is stored. One frame later
 * it plays the chosen animation and applies revive health, and in in-game stages it grants a short
 * blinking immunity.
 */
using System.Collections;
using ObmeRix.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ObmeRix
{
    public class PlayerCharacterSpawner : XBehaviour, ICharacterSpawner
    {
        [LabelText("따라가기")] public bool UseFollowPosition = false;
        [LabelText("액션의 시작 좌표")] public Transform FollowPoint;
        [LabelText("따라가기를 완료시킬 거리")] public float MinDistanceToOwner;
        [LabelText("따라가기가 완료됐을 때")] public XEvent OnFollowCompletedCallback;
        /// <summary>
        /// Invoked when the PLAYER_CHARACTER_DESPAWNED global event fires.
        /// </summary>
        [LabelText("사망 시")] public XEvent OnDiedCallback;

        /// <summary>
        /// When true, the prefab name is the bare character name; otherwise the current weapon name
        /// is appended to it.
        /// </summary>
        [LabelText("무기 프리팹 사용안함")] public bool NotUseWeaponPrefeb = false;
        [LabelText("무기 종류")] public WeaponNames CustomWeaponName;
        [LabelText("스폰 시 애니메이션")] public PlayerAnimatorTriggers SpawnAnimation;
        [LabelText("사용자 지정 애니메이션")] public PlayerAnimatorTriggers CustomAnimation;
        [LabelText("생성되기까지 딜레이 시간")] public float SpawnDelayTime;

        /// <summary>
        /// Where the player stood when a revive began. A zero vector means no position is stored,
        /// and the spawner's own position is used instead.
        /// </summary>
        private Vector3 revivePosition;
        private const float REVIVE_DELAY_TIME = 0.1f;
        /// <summary>
        /// When true, the player is spawned as soon as this object starts.
        /// </summary>
        public bool IsDevelopment = false;

        // Property

        public Character SpawnedCharacter
        {
            get { return CharacterManager.playerCharacter; }
        }

        // 이벤트 함수

        protected override void OnStart()
        {
            base.OnStart();

            if (IsDevelopment)
            {
                StartSpawn();
            }
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // Registered and unregistered in matching pairs, so the two handlers only receive
            // events between those calls.
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DESPAWNED, OnPlayerCharacterDied);
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_REVIVE, OnPlayerCharacterRevived);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DESPAWNED, OnPlayerCharacterDied);
            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_REVIVE, OnPlayerCharacterRevived);
        }

        // 상태 함수

        private void OnPlayerCharacterDied()
        {
            if (OnDiedCallback != null)
            {
                OnDiedCallback.Invoke();
            }
        }

        private void OnPlayerCharacterRevived()
        {
            // Only a revivable state respawns the player. The current position is saved and
            // SpawnedCharacter must still be set to read it; the spawn then runs only if
            // CharacterManager no longer holds a player when TrySpawn checks after the 0.1 s
            // delay.
            if (GameApp.data.character.IsRevivable())
            {
                revivePosition = SpawnedCharacter.position;
                // This overwrites the inspector value, and later spawns keep playing Spawn.
                SpawnAnimation = PlayerAnimatorTriggers.Spawn;
                CoroutineNextTimer(REVIVE_DELAY_TIME, () =>
                {
                    StartSpawn();
                });
            }
        }

        // 생성 함수

        public bool TrySpawn()
        {
            return SpawnedCharacter == null;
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

            // Spawns only while no player character exists.
            if (TrySpawn())
            {
                DoSpawn();
            }
        }

        public void DoSpawn()
        {
            CharacterNames characterName = GameApp.data.character.CurrentCharacterName;

            // May change the current weapon as a side effect when the character cannot use it.
            var prefabName = GetPrefabName(characterName);

            if (string.IsNullOrEmpty(prefabName))
            {
                Log.Error("플레이어 캐릭터를 스폰할 수 없습니다. 프리펩 이름이 설정되지 않았습니다. {0}", LogString.ToLogString(characterName));
                return;
            }

            Vector2 spawnPosition = GetSpawnPosition();
            // Uses revivePosition when one is stored, otherwise the spawner's position.
            var spawnedCharacter = ResourceManager.SpawnPrefab<Character>(prefabName, spawnPosition);

            if (spawnedCharacter == null)
            {
                Log.Error("플레이어 캐릭터를 스폰할 수 없습니다. 프리펩을 찾을 수 없습니다. {0}", LogString.ToLogString(characterName));
                return;
            }

            var facingRight = GetSpawnFacingRight();
            spawnedCharacter.ForceSetFlip(facingRight);

            // The deferred setup receives the local instance rather than reading SpawnedCharacter.
            CoroutineNextFrame(() =>
            {
                OnSpawnCharacter(spawnedCharacter);
            });
        }

        private void OnSpawnCharacter(Character spawnedCharacter)
        {
            if (spawnedCharacter != null)
            {
                PlaySpawnAnimation(spawnedCharacter);
                ApplyReviveHealth(spawnedCharacter);
                StartCharacterImmunityOnSpawn();
            }
        }

        /// <summary>
        /// 플레이어 부활 체력 적용
        /// </summary>
        private void ApplyReviveHealth(Character spawnedCharacter)
        {
            // Example: a health Max of 200 with ReviveHealth 0.3 gives 60. Clearing revivePosition
            // here makes the next spawn without a revive use the spawner's position.
            if (GameApp.data.character.IsRevivable())
            {
                revivePosition = Vector3.zero;
                int newHealth = Mathf.RoundToInt(spawnedCharacter.MyVital.health.Max * GameApp.data.character.ReviveHealth);
                spawnedCharacter.MyVital.health.SetCurrentValue(newHealth);
            }
        }

        private void PlaySpawnAnimation(Character spawnedCharacter)
        {
            if (spawnedCharacter.characterAnimator != null)
            {
                // None plays nothing and the three named triggers have their own animator calls;
                // any other value is played by its enum name.
                switch (SpawnAnimation)
                {
                    case PlayerAnimatorTriggers.None:
                        break;
                    case PlayerAnimatorTriggers.Idle:
                        spawnedCharacter.characterAnimator.AnimationIdle();
                        break;
                    case PlayerAnimatorTriggers.Spawn:
                        spawnedCharacter.characterAnimator.AnimationSpawn();
                        break;
                    case PlayerAnimatorTriggers.WakeUp:
                        spawnedCharacter.characterAnimator.AnimationWakeUp();
                        break;
                    default:
                        spawnedCharacter.characterAnimator.PlayAnimation(SpawnAnimation.ToString());
                        break;
                }
            }
        }

        private string GetPrefabName(CharacterNames characterName)
        {
            if (NotUseWeaponPrefeb)
            {
                return characterName.ToString();
            }

            // The current weapon is kept when this character lists it. Otherwise the character's
            // first weapon is granted and made current, and the name is built from that weapon.
            var characterData = JsonDataManager.FindCharacterDataClone(characterName);

            for (int i = 0; i < characterData.Weapons.Length; i++)
            {
                if (characterData.Weapons[i] == GameApp.data.weapon.CurrentWeaponName)
                {
                    // The name is the character's enum name, an underscore, then the current
                    // weapon name.
                    return string.Format("{0}_{1}", characterName.ToString(), GameApp.data.weapon.CurrentWeaponName);
                }
            }

            GameApp.data.weapon.AddCharacterFirstWeapon(characterName);
            GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(characterName);

            return string.Format("{0}_{1}", characterName.ToString(), GameApp.data.weapon.CurrentWeaponName);
        }

        private bool GetSpawnFacingRight()
        {
            return 0 < localScale.x;
        }

        private Vector2 GetSpawnPosition()
        {
            // Zero marks the absence of a revive position, so a death exactly at the origin spawns
            // at the spawner instead.
            if(!VectorEx.IsZero(revivePosition))
            {
                return revivePosition;
            }
            
            return position;
        }

        // 상태 함수

        public void ChangePlayerCharacterWithWeapon()
        {
            // The spawner moves to the current player and copies its facing, so the replacement
            // appears in the same place facing the same way.
            position = SpawnedCharacter.position;
            SetFlip(SpawnedCharacter.FacingRight);
            SpawnedCharacter.ForceDespawn();

            CustomWeaponName = GameApp.data.weapon.CurrentWeaponName;
            // The Equip animation is also kept for later spawns until something sets
            // SpawnAnimation again.
            SpawnAnimation = PlayerAnimatorTriggers.Equip;
            // Calls DoSpawn directly after one fixed timestep, without the TrySpawn check, so a
            // new character is spawned whatever CharacterManager holds at that point.
            CoroutineNextTimer(Time.fixedDeltaTime, () => 
            {
                DoSpawn();
            });
        }

        public void FollowOnce()
        {
            if (SpawnedCharacter == null)
            {
                return;
            }

            if (FollowPoint != null)
            {
                // When true, the player moves once to FollowPoint's position at call time; when
                // false, it follows the Transform as it moves.
                if (UseFollowPosition)
                {
                    SpawnedCharacter.physicsController.UseOnceFollowing = true;
                    SpawnedCharacter.physicsController.SetTargetToFollow(FollowPoint.position);
                }
                else
                {
                    SpawnedCharacter.physicsController.UseFollowing = true;
                    SpawnedCharacter.physicsController.SetTargetToFollow(FollowPoint);
                }

                SpawnedCharacter.physicsController.MinDistanceToOwner = MinDistanceToOwner;
                SpawnedCharacter.physicsController.SetFollowCompletedEvent(OnFollowCompleted);
                // Faces right when the player is left of FollowPoint.
                SpawnedCharacter.ForceSetFlip(SpawnedCharacter.position.x < FollowPoint.position.x);
            }
        }

        private void OnFollowCompleted()
        {
            if (OnFollowCompletedCallback != null)
            {
                OnFollowCompletedCallback.Invoke();
            }
        }

        /// <summary>
        /// Only the sign of x changes and its size is kept. The two-argument Vector3 constructor
        /// sets z to 0.
        /// </summary>
        private void SetFlip(bool facingRight)
        {
            if (facingRight)
            {
                localScale = new Vector3(Mathf.Abs(localScale.x), localScale.y);
            }
            else
            {
                localScale = new Vector3(-Mathf.Abs(localScale.x), localScale.y);
            }
        }

        private void StartCharacterImmunityOnSpawn()
        {
            // Immunity is granted only when the current stage's asset exists and is an in-game
            // stage.
            StageAsset stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);

            if (stageAsset != null)
            {
                if (stageAsset.CheckStageType(StageTypes.IngameStage))
                {
                    StartCoroutine(ProcessCharacterImmunityOnSpawn());
                }
            }
        }

        private IEnumerator ProcessCharacterImmunityOnSpawn()
        {
            // Waits for two end-of-frame points before the immunity is applied.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // The buff and the vital immunity flag are set and later cleared together, lasting
            // blinkDuration (1.5 s) while the renderer blinks.
            SpawnedCharacter.buffSystem.Add(BuffNames.PermanentalImmunity);
            SpawnedCharacter.MyVital.SetImmunity(true);

            var blinkDuration = 1.5f;
            SpawnedCharacter.BlinkRenderer(blinkDuration, 0.05f);
            yield return new WaitForSeconds(blinkDuration);

            SpawnedCharacter.buffSystem.Remove(BuffNames.PermanentalImmunity);
            SpawnedCharacter.MyVital.SetImmunity(false);
        }
    }
}
