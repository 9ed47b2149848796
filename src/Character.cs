/*
 * Defines the pooled base component for game characters: it holds references to the character's
 * per-character subsystems and drives their lifecycle and combat reactions. OnStart loads this
 * character's JSON data, applies it, and queues OnSpawn. OnSpawn resets state, sets OnDamage and
 * OnDie as the vital's damageEvent and dieEvent, and adds the character to CharacterManager and
 * VitalManager. It then schedules non-combat setup and, later, combat setup. OnDie stops commands,
 * movement, buffs, passives, stacks, attacks, paths and ammo, then detaches those handlers; the
 * pool's OnDespawn callback resets flags, visuals and the vital registration. Forced movement,
 * facing flips and deduplicated floating texts also go through this class.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Lean.Pool;

using NodeCanvas.BehaviourTrees;

using ObmeRix.Data;
using ObmeRix.UI;

namespace ObmeRix
{
    public class Character : XBehaviour, IPoolable
    {
        /// <summary>
        /// Name doubles as the data key: its integer value is TID, which LoadCharacterData uses to
        /// look up the JSON character record.
        /// </summary>
        public CharacterNames Name;
        public string CharacterNameString;

        /// <summary>
        /// Stays null until LoadData runs, and also after a failed lookup; Type and Initialize read
        /// from it.
        /// </summary>
        public Data.CharacterData DataCharacter;

        /// <summary>
        /// The current target, changed only through SetTargetVital and ResetTargetVital; OnDespawn
        /// clears it.
        /// </summary>
        [SerializeField]
        protected Vital targetVital;

        public LayerMask TargetLayer;
        /// <summary>
        /// This character's own vital: it receives the damage and die handlers and is added to or
        /// removed from VitalManager alongside the character.
        /// </summary>
        public Vital MyVital;

        /// <summary>
        /// Anchor transforms for HUD, state, interaction, warning and immune visuals; SetupPoint
        /// points the ones left empty at this object's own transform.
        /// </summary>
        public Transform HUDPoint;
        public Transform StatePoint;
        public Transform DronePoint;
        public Transform InteractionPoint;
        public Transform TalkInteractionPoint;
        public Transform WarningPoint;
        public Transform ImmunePoint;

        public BoxCollider2D boxCollider2D;
        public CollisionController collisionController;
        public PhysicsController physicsController;
        public CharacterAnimator characterAnimator;
        public CharacterRenderer characterRenderer;
        public CharacterFXController FXController;
        public CharacterTrailController trailController;
        public CommandSystem commandSystem;
        public PassiveSystem passiveSystem;
        public BuffSystem buffSystem;
        public StatSystem statSystem;
        public StackSystem stackSystem;
        public AbilitySystem abilitySystem;
        public WeaponSystem weaponSystem;
        public AttackSystem attackSystem;
        public AmmoSystem ammoSystem;
        public ReflectSystem reflectSystem;
        public DefenceSystem defenceSystem;
        public CharacterDifficultySystem difficultySystem;
        /// <summary>
        /// Interface-typed systems such as this one and detectSystem are filled by OnInit from
        /// child components, replacing whatever was assigned before.
        /// </summary>
        public IBlinkSystem blinkSystem;
        public CoreSystem coreSystem;
        public PlayerMapObjectSensor mapTriggerSensor;
        public ProjectileTraceSystem projectileTraceSystem;
        public ParryingSystem parryingSystem;
        public DroneSystem droneSystem;
        public GearSystem gearSystem;
        public TraitSystem traitSystem;
        public ChargeSystem chargeSystem;
        public SkillSystem skillSystem;
        public CookingSystem cookingSystem;
        public BehaviourTreeOwner behaviourTree;
        public IDetectSystem detectSystem;
        public MonsterPatrolSystem monsterPatrolSystem;
        public MonsterFlashSystem monsterFlashSystem;
        public PathController pathController;
        public ChaseSystem chaseSystem;
        public DropObjectSpawner dropObjectSpawner;
        public CountdownSystem countdownSystem;
        public PatternSystem patternSystem;

        /// <summary>
        /// Lifecycle flags move together: ResetValues sets them to spawned (true, false, false),
        /// OnDie to died (false, false, true), and OnDespawn to despawned (false, true, false).
        /// </summary>
        public bool IsSpawned = false;                      // 스폰했는지
        public bool IsDespawned = false;                    // 디스폰했는지
        public bool IsDied = false;                         // 죽었는지

        // 왼쪽/ 오른쪽
        private bool facingRight;
        /// <summary>
        /// Captured once in OnDie from the attacker's facing, or from this character's own facing
        /// when there is no attacker, so death effects can be oriented later.
        /// </summary>
        private bool facingRightOfDieFX;

        // 콜백
        private UnityAction<Character> onDieCallback;
        /// <summary>
        /// Single-slot callback set by RegisterDespawnCallback and fired from OnDespawn;
        /// registering again replaces the earlier action rather than adding to it.
        /// </summary>
        private UnityAction<Character> onDespawnCallback;

        /// <summary>
        /// Reads DataCharacter, so it needs LoadData to have succeeded; ResizeMonsterColldier
        /// relies on it during OnStart.
        /// </summary>
        public virtual CharacterTypes Type => DataCharacter.Type;

        // Enum을 정수로 반환
        public virtual int TID => (int)Name;

        /// <summary>
        /// Taken from MyVital, so the character and its vital share one SID.
        /// </summary>
        public virtual SID SID => MyVital.SID;

        public bool FacingRight
        {
            // Derived from the world scale sign: lossyScale.x of -1 (flipped locally under an
            // unflipped parent) gives false, and a scale of exactly 0 also gives false. If the
            // transform is gone, the last computed value is returned instead.
            get
            {
                if (transform != null)
                {
                    facingRight = transform.lossyScale.x > 0;
                }

                return facingRight;
            }
        }

        // 사망 시점의 바라보는 방향
        public bool FacingRightOfDieFX
        {
            get
            {
                return facingRightOfDieFX;
            }
        }

        // 발밑에서 캐릭터 중점까지 높이.
        public float DistanceFromGround
        {
            // Top of the box collider measured from the pivot: offset.y 0.2 and size.y 1.6 give
            // 0.2 + 0.8 = 1.0. Without a collider the result is 0.
            get
            {
                if (boxCollider2D != null)
                {
                    return boxCollider2D.offset.y + boxCollider2D.size.y * 0.5f;
                }
                return 0.0f;
            }
        }

        // 타겟 배틀 이벤트
        public Vital TargetVital
        {
            get
            {
                return targetVital;
            }
        }

        // 타겟 캐릭터
        public Character TargetCharacter
        {
            // Goes through the target vital's Owner, so it is null whenever no target vital is
            // set.
            get
            {
                if (TargetVital != null)
                {
                    return TargetVital.Owner;
                }

                return null;
            }
        }

        // 플레이어 캐릭터 애니메이터
        public PlayerCharacterAnimator PlayerAnimator
        {
            // The as-cast returns null when the animator is a different subclass, so callers must
            // null-check even when an animator exists; the monster, renderer and attack-system
            // accessors below work the same way.
            get
            {
                if (characterAnimator != null)
                {
                    return characterAnimator as PlayerCharacterAnimator;
                }

                return null;
            }
        }

        public MonsterCharacterAnimator MonsterAnimator
        {
            get
            {
                if (characterAnimator != null)
                {
                    return characterAnimator as MonsterCharacterAnimator;
                }

                return null;
            }
        }

        // 플레이어 캐릭터 랜더러
        public PlayerCharacterRenderer PlayerRenderer
        {
            get
            {
                if (characterRenderer != null)
                {
                    return characterRenderer as PlayerCharacterRenderer;
                }

                return null;
            }
        }

        // 플레이어 캐릭터 공격 시스템
        public PlayerCharacterAttackSystem PlayerAttackSystem
        {
            get
            {
                if (attackSystem != null)
                {
                    return attackSystem as PlayerCharacterAttackSystem;
                }

                return null;
            }
        }

        // 캐릭터가 버프상태에 포함되었는지 확인 (잠입, 변이화, 최면 등)
        public bool IsBlockedState(int buffedState)
        {
            // A missing buffSystem counts as not blocked, so characters without buffs are never
            // restricted by state checks.
            return buffSystem != null && buffSystem.IsBlocked(buffedState);
        }

        // 캐릭터가 버프상태에 포함되었는지 확인 (강제이동)
        public bool IsBlockedFV(int buffedFV)
        {
            return buffSystem != null && buffSystem.IsBlockedFV(buffedFV);
        }

        // 이미지 깜빡이기 (피격, 강제 활성화시)
        public void BlinkRenderer(float duration)
        {
            // 캐릭터 렌더러
            if (characterRenderer != null)
            {
                // The renderer blink always runs, but the trail blink below runs only when
                // duration is approximately 0.
                characterRenderer.Blink(duration);
            }

            // 트레일 렌더러
            if (trailController != null && Mathf.Approximately(0.0f, duration))
            {
                trailController.BlinkEnabledTrailAll(duration);
            }
        }

        // 이미지 깜빡이기 (피격, 강제 활성화시)
        public void BlinkRenderer(float duration, float interval)
        {
            // 캐릭터 렌더러
            if (characterRenderer != null)
            {
                // This overload blinks only the character renderer and leaves trails untouched.
                characterRenderer.Blink(duration, interval);
            }
        }

        // 렌더러 활성화
        public void EnableRenderer()
        {
            if (characterRenderer != null)
            {
                characterRenderer.SetEnabled(true);
            }
        }

        // 랜더러 비활성화
        public void DisableRenderer()
        {
            // Besides hiding the renderer, this also stops the animator, clears character FX and
            // turns off every trail. EnableRenderer restores only the renderer.
            if (characterRenderer != null)
            {
                characterRenderer.SetEnabled(false);
            }

            if (characterAnimator != null)
            {
                characterAnimator.AnimationDisable();
            }

            if (FXController != null)
            {
                FXController.Clear();
            }

            if (trailController != null)
            {
                trailController.DeactivateTrailAll();
            }
        }

        /// <summary>
        /// Empty hooks for subclasses that take part in ownership.
        /// </summary>
        public virtual void SetPlayerAsOwner()
        {
        }

        public virtual void SetOwner(Character character)
        {
        }

        public void Move()
        {
            if (physicsController != null)
            {
                physicsController.Move();
            }
        }

        // 강제이동 설정 가능 검사
        private bool TrySetForceVelocity(FVInfo info)
        {
            // Checks run in a fixed order and the first failure logs a warning and returns false:
            // missing info (TID 0), an airborne target when the movement ignores airborne
            // characters, an already-dead character, a buff block for the target or caster role,
            // and finally immunity to this specific movement TID.
            if (info.TID == 0)
            {
                LogWarning("{0}, 강제이동을 설정할 수 없습니다. 강제이동 정보가 설정되지 않았습니다.",
                    this.GetHierarchyPath());
                return false;
            }

            if (info.Data.IgnoreCharacterInAir && !collisionController.IsGrounded)
            {
                LogWarning("{0}, Failed to set force velocity. force velocity ({1}) ignore character in air.",
                        this.GetHierarchyPath(), info.Name.ToLogString());

                LogWarning("{0}, 강제이동을 설정할 수 없습니다. 강제이동은 공중에 있는 캐릭터를 무시합니다. {1}",
                    this.GetHierarchyPath(), info.Name.ToLogString());
                return false;
            }

            // 이미 죽은 캐릭터라면 설정 실패
            if (MyVital.CheckDied())
            {
                LogWarning("{0}, 강제이동을 설정할 수 없습니다. 이미 죽은 캐릭터입니다.",
                    this.GetHierarchyPath());

                return false;
            }

            // A Target-subject movement is refused only when it is damaging and the
            // ForceVelocityDamage state is blocked. Every other subject is checked against
            // ForceVelocityOwner regardless of damage.
            if (info.Data.Subject == FVSubjects.Target)
            {
                if (IsBlockedState(BuffState.ForceVelocityDamage) && info.Data.IsDamage)
                {
                    LogWarning("{0}, 강제이동을 설정할 수 없습니다. 피격자 강제이동은 버프에 의해 금지되었습니다. {1}.",
                        this.GetHierarchyPath(), info.Name.ToLogString());
                    return false;
                }
            }
            else
            {
                if (IsBlockedState(BuffState.ForceVelocityOwner))
                {
                    LogWarning("{0}, 강제이동을 설정할 수 없습니다. 시전자 강제이동은 버프에 의해 금지되었습니다. {1}.",
                        this.GetHierarchyPath(), info.Name.ToLogString());
                    return false;
                }
            }


            if (IsBlockedFV(info.TID))
            {
                LogWarning("{0}, 강제이동을 설정할 수 없습니다. {1} 강제이동에 면역입니다.",
                    this.GetHierarchyPath(), info.Name.ToLogString());
                return false;
            }

            return true;
        }

        // 강제이동 초기화
        public void ResetForceVelocity(int forceVelocityTID)
        {
            // Clears the forced movement identified by this TID in the physics controller.
            physicsController.ResetForceVelocityExtern(forceVelocityTID);
        }

        public void SetForceVelocity(FVInfo info)
        {
            // The character-side gate runs first; physicsController.TryForceVelocity is a second,
            // physics-side gate, and the movement is applied only when both pass.
            if (!TrySetForceVelocity(info))
            {
                return;
            }

            // 1. 물리 컨트롤러에서 강제이동 설정
            if (physicsController != null)
            {
                if (physicsController.TryForceVelocity(info))
                {
                    physicsController.SetForceVelocity(info);
                    // Registers OnCompletedFV so that the buff and trail tied to this movement are
                    // released when it finishes; the trail started on the next line is stopped
                    // there.
                    physicsController.SetForceVelocityCompltedEvent(OnCompletedFV);
                    SetForceVelocityFlip(info);
                    ActivateForceVelocityTrail(info.Data.Trail);
                }
            }
            else
            {
                LogWarning("Character is not contains PhysicsController. {0}",
                    this.GetHierarchyPath());
            }
        }

        // 강제이동 바라보기 설정
        private void SetForceVelocityFlip(FVInfo info)
        {
            // Facing changes only for movement with a horizontal part. ReverseDirectionalFacing
            // wins over DirectionalFacing: with info.FacingRight true, reverse makes the character
            // face left, directional makes it face right, and with neither flag set the facing is
            // left alone.
            if (Mathf.Approximately(0.0f, info.Data.ForceVelocity.x) == false)
            {
                if (info.Data.ReverseDirectionalFacing == true)
                {
                    ForceSetFlip(!info.FacingRight);
                }
                else if (info.Data.DirectionalFacing == true)
                {
                    ForceSetFlip(info.FacingRight);
                }
            }
        }

        // 강제이동 트레일 활성화
        private void ActivateForceVelocityTrail(CharacterTrailNames trailName)
        {
            if (trailController != null)
            {
                trailController.ActivateTrail(trailName);
            }
        }

        // 강제이동 완료 이벤트
        private void OnCompletedFV(int forceVelocityTID)
        {
            // The completion event carries only the TID, so the movement's buff and trail are
            // looked up again from JSON data; an unknown TID does nothing.
            ForceVelocityData data = JsonDataManager.FindForceVelocityDataClone(forceVelocityTID);
            if (data != null)
            {
                // 강제이동 제거 버프
                RemoveForceVelocityBuff(data.Name, data.Buff);
                DeactiveForceVelocityTrail(data.Trail);
            }
        }

        // 강제이동 제거 버프
        private void RemoveForceVelocityBuff(FVNames fvName, BuffNames buffName)
        {
            // Only buffs whose Time is ConditionalFV are removed here; a buff with another
            // duration type that the movement applied keeps running on its own timer.
            if (buffName == BuffNames.None)
            {
                return;
            }

            BuffData data = JsonDataManager.FindBuffDataClone(buffName);
            if (data == null)
            {
                return;
            }

            if (data.Time == BuffTimes.ConditionalFV)
            {
                buffSystem.Remove(buffName);
            }
        }

        // 강제이동 트레일 비활성화
        private void DeactiveForceVelocityTrail(CharacterTrailNames trailName)
        {
            if (trailController != null)
            {
                trailController.DeactivateTrail(trailName);
            }
        }

        public bool CompareCollider(Collider2D collider)
        {
            // Reference comparison against this character's own box collider, not against
            // MyVital's collider.
            return boxCollider2D == collider;
        }

        protected override void OnInit()
        {
            base.OnInit();

            // Interface types are resolved from the hierarchy here because the lookup searches
            // this object and its children.
            blinkSystem = GetComponentInChildren<IBlinkSystem>();
            detectSystem = GetComponentInChildren<IDetectSystem>();

            SetupPoint();
        }

        // 포인트 초기화
        private void SetupPoint()
        {
            // Every anchor that is not assigned falls back to this transform, so floating texts
            // and markers still have a parent.
            if (HUDPoint == null)
            {
                HUDPoint = this.transform;
            }

            if (StatePoint == null)
            {
                StatePoint = this.transform;
            }

            if (InteractionPoint == null)
            {
                InteractionPoint = this.transform;
            }

            if (TalkInteractionPoint == null)
            {
                TalkInteractionPoint = this.transform;
            }

            if (WarningPoint == null)
            {
                WarningPoint = this.transform;
            }

            if (ImmunePoint == null)
            {
                ImmunePoint = this.transform;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Order matters: ApplyCharacterData and ResizeMonsterColldier both read the data
            // loaded here, since Type comes from DataCharacter.
            LoadData();
            ApplyCharacterData();
            ResizeMonsterColldier();

            // 캐릭터 컨트롤러 기다림
            CoroutineNextFrame(OnSpawn);
        }

        // 캐릭터 초기화 : 스폰 혹은 디스폰된 캐릭터를 다시 재활성화할 때 초기화해야할 내용
        public virtual void OnSpawn()
        {
            // The pool callback can fire before OnStart has run; that early call is ignored, and
            // OnStart's queued call performs the first setup instead.
            if (!isStarted)
            {
                return;
            }

            // 값 리셋
            ResetValues();

            // 애니메이터 Idle 상태로 초기화
            if (characterAnimator != null)
            {
                characterAnimator.AnimatorSpawn();
            }

            // 캐릭터 그리기 시작
            if (characterRenderer != null)
            {
                characterRenderer.SpawnRenderer();
            }

            // Listeners are reattached on every spawn because OnDie and ForceDespawn detach them.
            RegisterVitalEventListener();

            // 캐릭터 관리자에 등록
            CharacterManager.Instance.Add(this);
            VitalManager.Instance.Add(MyVital);

            // 비전투 초기화 코루틴
            CoroutineNextFrame(Initialize);

            // 전투 초기화 코루틴
            CoroutineNextFrame(InitializeAttack, frameCount: 2);
        }

        public virtual void OnSpawnAnimation()
        {
        }

        public override void LoadData()
        {
            // Character data is loaded before ability, weapon and attack data in this chain.
            base.LoadData();

            // 캐릭터 데이터
            LoadCharacterData();

            // 능력
            if (abilitySystem != null)
            {
                abilitySystem.LoadData();
            }

            // 무기
            if (weaponSystem != null)
            {
                weaponSystem.LoadData();
            }

            // 공격
            if (attackSystem != null)
            {
                attackSystem.LoadData();
            }
        }

        // 캐릭터 json 데이터 로드
        protected void LoadCharacterData()
        {
            // A failed lookup only logs an error and leaves DataCharacter null.
            DataCharacter = JsonDataManager.FindCharacterDataClone(TID);
            if (DataCharacter == null)
            {
                Log.Error("Faile to load character data. {0}",
                    LogString.ToLogString(Name));
            }
        }

        // 캐릭터 data 적용
        protected virtual void ApplyCharacterData()
        {
            if (DataCharacter != null)
            {
                if (characterRenderer != null)
                {
                    // Data sorting order is scaled by 100, e.g. 3 becomes 300, which leaves a
                    // block of orders for each data step.
                    characterRenderer.SetSortingOrder(DataCharacter.SortingOrder * 100);
                }

                if (collisionController != null)
                {
                    // Flying characters start out ignoring platforms by default.
                    collisionController.SetDefaultIgnorePlatform(DataCharacter.IsFlying);
                }

                if (defenceSystem != null)
                {
                    defenceSystem.SetUseDefence(DataCharacter.UseDefence);
                }
            }
        }

        protected virtual void ResetValues()
        {
            IsSpawned = true;
            IsDespawned = false;
            IsDied = false;

            if (ammoSystem != null)
            {
                // Ranged ammo from an earlier life is cleared on every spawn.
                ammoSystem.ClearUCAmmo();
            }

            if (abilitySystem != null)
            {
                abilitySystem.ResetValues();
            }

            if (statSystem != null)
            {
                statSystem.ResetValues();
            }

            if (detectSystem != null)
            {
                detectSystem.ResetValues();
            }
        }

        protected virtual void Initialize()
        {
            // 능력
            if (abilitySystem != null)
            {
                abilitySystem.Initialize();
            }

            // 스탯 (초기화 필요함)
            if (statSystem != null)
            {
                // Critical damage and rate from the data are added as Add-type stat modifiers only
                // when they are non-zero, and before statSystem.Initialize runs.
                if (!Mathf.Approximately(0.0f, DataCharacter.CriticalDamage))
                {
                    statSystem.Add(StatNames.CriticalTotalDamage, new StatModifier(DataCharacter.CriticalDamage, StatModType.Add));
                }

                if (!Mathf.Approximately(0.0f, DataCharacter.CriticalRate))
                {
                    statSystem.Add(StatNames.CriticalTotalChance, new StatModifier(DataCharacter.CriticalRate, StatModType.Add));
                }

                statSystem.Initialize();
            }

            // 스택(최대치 등 참조할 변수 초기화 필요함)
            if (stackSystem != null)
            {
                // The stack system initializes after stats, since it reads values such as maxima
                // that depend on them.
                stackSystem.Initialize();
            }

            if (difficultySystem != null)
            {
                difficultySystem.Initialize();
            }
        }

        protected virtual void InitializeAttack()
        {
            // 무기 시스템 초기화 (같은 무기를 여러 라이프타임을 가진 캐릭터가 사용하므로 정적 데이터 작성)
            if (weaponSystem != null)
            {
                weaponSystem.Initialize();
            }

            // 패시브 (능력 시스템 이벤트 등록 필요)
            if (passiveSystem != null)
            {
                // Passives and buffs initialize after the weapon system and in this later pass
                // because they register on ability-system events, which Initialize has already set
                // up.
                passiveSystem.Initialize();
            }

            // 버프 (능력 시스템 이벤트 등록 필요)
            if (buffSystem != null)
            {
                buffSystem.Initialize();
            }

            // 공격
            if (attackSystem != null)
            {
                attackSystem.Initialize();
            }

            // 차지 공격
            if (chargeSystem != null)
            {
                chargeSystem.Initialize();
            }

            if (detectSystem != null)
            {
                detectSystem.InitializeAttack();
            }
        }

        // 몬스터 약간 크기 조정
        protected void ResizeMonsterColldier()
        {
            // Only non-player characters are resized.
            if (Type == CharacterTypes.Player)
            {
                return;
            }

            // Random.Range with floats includes both ends, so a collider 1.0 tall becomes
            // somewhere from 1.0 to 1.2. The same offset goes to both the character collider and
            // the vital collider, which keeps their heights in step.
            Vector2 resizeOffset = Vector2.up * Random.Range(0.0f, 0.2f);

            if (boxCollider2D != null)
            {
                boxCollider2D.size += resizeOffset;
            }

            if (boxCollider2D != null)
            {
                MyVital.boxCollider2D.size += resizeOffset;
            }
        }

        // 캐릭터 재생성
        public virtual void ForceSpawn()
        {
            // 캐릭터 애니메이션
            if (characterAnimator != null)
            {
                characterAnimator.AnimationSpawn();
            }

            // 캐릭터 렌더러
            if (characterRenderer != null)
            {
                characterRenderer.SetEnabled(true);
            }
        }

        // 캐릭터 디스폰
        public virtual void Despawn()
        {
            // A plain despawn only leaves CharacterManager and hands the object back with a delay
            // of one frame's deltaTime; the pool then calls OnDespawn for the rest of the cleanup.
            CharacterManager.Instance.Remove(this);
            ResourceManager.Despawn(gameObject, Time.deltaTime);
        }

        // 캐릭터 강제 디스폰
        public void ForceDespawn()
        {
            // 캐릭터 커맨드 시스템 강제 Idle 상태로 변경
            if (commandSystem != null)
            {
                // Before returning to the pool, this runs the same cleanup OnDie performs, for
                // characters removed without dying.
                commandSystem.ForceResetCommand();
            }

            // 캐릭터 물리 컨트롤러
            if (physicsController != null)
            {
                physicsController.SetDirectionalInput(0.0f, 0.0f);
                physicsController.ResetVelocity();
                physicsController.ResetForceVelocityExtern();
                physicsController.ResetTargetToFollow();
            }

            // 버프 시스템 클리어
            if (buffSystem != null)
            {
                buffSystem.Clear();
            }

            // 패시브 시스템 클리어
            if (passiveSystem != null)
            {
                passiveSystem.Clear();
            }

            // 스택 시스템 클리어
            if (stackSystem != null)
            {
                stackSystem.Clear();
            }

            // 공격 시스템 클리어
            if (attackSystem != null)
            {
                attackSystem.StopNormalAttack();
                attackSystem.StopSkillAttackAll();
                attackSystem.StopDashAttack();
                attackSystem.StopDiveAttack();
                attackSystem.StopForceJumpAttack();
            }

            // 경로 컨트롤러
            if (pathController != null)
            {
                pathController.StopMove();
            }

            // 기존에 사용하던 원거리 공격 정리
            if (ammoSystem != null)
            {
                ammoSystem.ClearUCAmmo();
            }

            // 체력 이벤트 리스너 해제
            UnregisterVitalEventListener();

            // 풀 매니저에서 삭제
            CharacterManager.Instance.Remove(this);
            ResourceManager.Despawn(gameObject, Time.deltaTime);
        }

        // 캐릭터 디스폰 초기화
        public virtual void OnDespawn()
        {
            // 캐릭터 상태
            IsSpawned = false;
            IsDespawned = true;
            IsDied = false;

            ResetTargetVital();

            // 캐릭터 애니메이션
            if (characterAnimator != null)
            {
                characterAnimator.AnimatorDespawn();
            }

            // 캐릭터 렌더러
            if (characterRenderer != null)
            {
                characterRenderer.DespawnRenderer();
            }

            // 캐릭터 물리 컨트롤러
            if (physicsController != null)
            {
                physicsController.OnDespawn();
            }

            // 기존에 사용하던 원거리 공격 정리
            if (ammoSystem != null)
            {
                ammoSystem.OnDespawn();
            }

            // 콜백
            if (onDespawnCallback != null)
            {
                // The despawn callback fires before child VFX are cleared and before the vital
                // leaves VitalManager, so the callback can still see both.
                onDespawnCallback.Invoke(this);
            }

            // 이펙트 클리어
            ClearChildrenVFX();

            // 체력 관리자에서 삭제
            VitalManager.Instance.Remove(MyVital);
        }

        // 자식 VFX 효과 초기화
        protected void ClearChildrenVFX()
        {
            // GetComponentsInChildren returns an empty array rather than null when nothing
            // matches, and by default it skips inactive objects; each active AutoDespawn found is
            // forced out.
            AutoDespawn[] autoDespawns = GetComponentsInChildren<AutoDespawn>();
            if (autoDespawns != null)
            {
                for (int i = 0; i < autoDespawns.Length; i++)
                {
                    AutoDespawn vfx = autoDespawns[i];
                    vfx.ForceDespawn();
                }
            }
        }

        protected void RegisterVitalEventListener()
        {
            if (MyVital != null)
            {
                // Plain assignment, not +=, so this character's handlers replace any others
                // already set on its vital.
                MyVital.damageEvent = OnDamage;
                MyVital.dieEvent = OnDie;
            }
        }

        protected void UnregisterVitalEventListener()
        {
            if (MyVital != null)
            {
                // Setting both events to null also removes any handler that other code assigned to
                // this vital.
                MyVital.damageEvent = null;
                MyVital.dieEvent = null;
            }
        }

        public void ResetAttackOrder()
        {
            if (attackSystem != null)
            {
                // After rewinding to the first attack, the animator's attack-order parameter is
                // set to WeaponAttackOrder.min so that the animation matches the combo position.
                attackSystem.SetFirstAttackOrder();
                if (characterAnimator != null)
                {
                    characterAnimator.UpdateAnimatorAttackOrderParameter(attackSystem.WeaponAttackOrder.min);
                }
            }
        }

        public void ResetSkillOrder()
        {
            if (attackSystem != null)
            {
                // Does the same as ResetAttackOrder, but for skills and SkillAttackOrder.min.
                attackSystem.SetFirstSkillOrder();
                if (characterAnimator != null)
                {
                    characterAnimator.UpdateAnimatorSkillOrderParameter(attackSystem.SkillAttackOrder.min);
                }
            }
        }

        // 타겟 재설정
        public virtual void ResetTargetVital()
        {
            targetVital = null;
        }

        // 타겟 설정
        public virtual void SetTargetVital(Vital newTargetVital)
        {
            // A vital whose health is exactly 0 is rejected and the current target stays. Passing
            // null is accepted and clears the target.
            if (newTargetVital != null && newTargetVital.health.Current == 0)
            {
                return;
            }

            targetVital = newTargetVital;
        }

        // 방어 가능 검사
        public bool TryDefence(DamageInfo damageInfo)
        {
            // Succeeds only when the defence system accepts the hit and the animator can play the
            // defence reaction; without an animator the defence always fails.
            if (defenceSystem != null)
            {
                // 공격 읽기 성공
                if (defenceSystem.TryDefence(damageInfo) == true)
                {
                    // 방어 피격 애니메이션 재생
                    if (TryDefenceAnimation() == false)
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        public virtual void OnDefence(DamageInfo damageInfo)
        {
            // An attacker that is blocked becomes the target when none is set yet.
            if (TargetVital == null && damageInfo.attacker != null)
            {
                SetTargetVital(damageInfo.attacker.MyVital);
            }

            PlayAnimationDefence();
            PlayRendererDefence();
            SpawnDefanceCharacterFX();
        }

        // 애니메이션 재생
        protected bool TryDefenceAnimation()
        {
            return characterAnimator != null && characterAnimator.TryDefence();
        }

        // 애니메이션 재생
        protected void PlayAnimationDefence()
        {
            if (characterAnimator != null)
            {
                characterAnimator.AnimationDefence();
            }
        }

        // 렌더러 재생
        protected void PlayRendererDefence()
        {
            if (characterRenderer != null)
            {
                characterRenderer.DefenceRenderer();
            }
        }

        // 이펙트 재생
        protected void SpawnDefanceCharacterFX()
        {
            if (FXController != null)
            {
                FXController.SpawnFX(CharacterFXTypes.Defance);
            }
        }

        // 회피 가능 검사
        public bool TryDodge()
        {
            // Without a stat system, both dodge and evasion always fail.
            return statSystem != null && statSystem.TryDodge();
        }

        // 회피 가능 검사
        public bool TryEvasion()
        {
            return statSystem != null && statSystem.TryEvasion();
        }

        // 반격 가능 검사
        public bool TryReflect(DamageInfo damageInfo)
        {
            // Short-circuits: a character that is currently undamageable (blocked Damagable state)
            // cannot reflect, whatever the reflect system would decide.
            return TryDamage() == true && reflectSystem != null && reflectSystem.TryReflect(damageInfo);
        }

        // 반격 추가 공격 생성
        public void DoReflect(DamageInfo damageInfo)
        {
            if (reflectSystem != null)
            {
                reflectSystem.DoReflect(damageInfo);
            }
        }

        public bool TryDamage()
        {
            // A blocked Damagable state means this character cannot take damage right now.
            if (IsBlockedState(BuffState.Damagable))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Assigned as the vital's damageEvent. Animation and FX are checked on their own, so a hit
        /// can play one without the other.
        /// </summary>
        protected virtual void OnDamage(DamageInfo damageInfo)
        {
            // 캐릭터 애니메이션 재생
            if (TryDamageAnimation(damageInfo))
            {
                PlayAnimationDamage();
            }

            // 캐릭터 FX 생성
            if (TrySpawnDamageCharacterFX(damageInfo))
            {
                SpawnDamageCharacterFX();
            }
        }

        // 캐릭터 애니메이션 재생 가능 확인
        protected virtual bool TryDamageAnimation(DamageInfo damageInfo)
        {
            // The animation needs a damage buff on the hit, a non-zero result and no immunity to
            // that buff; each failure is logged with its own warning.
            if (damageInfo.DamageBuffName == BuffNames.None)
            {
                LogWarning("공격이 피해 버프를 포함하지 않아 피해 애니메이션을 재생하지 않습니다.");

                return false;
            }

            if (damageInfo.resultDamageValue == 0)
            {
                LogWarning("공격이 피해를 입히지 않아 피해 애니메이션을 재생하지 않습니다. (Damage:0)");

                return false;
            }

            if (buffSystem.IsImmuneBuff(damageInfo.DamageBuffName))
            {
                LogWarning("공격의 피해 버프에 대한 면역이 있어 피해 애니메이션을 재생하지 않습니다. DamageBUff:{0}",
                    damageInfo.DamageBuffName.ToLogString());

                return false;
            }

            return true;
        }

        // 캐릭터 애니메이션 재생
        protected void PlayAnimationDamage()
        {
            if (characterAnimator != null)
            {
                characterAnimator.AnimationDamage();
            }
        }

        // 캐릭터 랜더러 재생
        protected void PlayRendererDamage()
        {
            if (characterRenderer != null)
            {
                characterRenderer.DamageRenderer();
            }
        }

        // 캐릭터 FX 생성 가능 확인
        protected bool TrySpawnDamageCharacterFX(DamageInfo damageInfo)
        {
            // FX spawn only when the hit names this exact character as its target, deals non-zero
            // damage, and uses a hitmark that allows character VFX.
            if (damageInfo.targetCharacter == null)
            {
                LogWarning("타겟 캐릭터가 설정되지 않아 피해 FX를 생성하지 않습니다.");

                return false;
            }

            if (damageInfo.targetCharacter != this)
            {
                LogWarning("타겟 캐릭터가 현재 캐릭터와 같지 않아 피해 FX를 생성하지 않습니다.");

                return false;
            }

            if (damageInfo.resultDamageValue == 0)
            {
                LogWarning("공격이 피해를 입히지 않아 피해 FX를 생성하지 않습니다. (Damage:0)");

                return false;
            }

            if (damageInfo.DataHitmark.IgnoreDamageCharacterVFX)
            {
                LogWarning("피해 FX를 생성하지 않는 히트마크입니다. {0}", LogString.ToLogString(damageInfo.HitmarkName));

                return false;
            }

            return true;
        }

        // 캐릭터 FX 생성
        protected void SpawnDamageCharacterFX()
        {
            if (FXController != null)
            {
                FXController.SpawnFX(CharacterFXTypes.Damage);
            }
        }

        public void StartPlayerImmunity()
        {
            // Only player characters get the immunity buff, and it is not stacked: an existing
            // PlayerImmunity buff is left as is.
            if (this is PlayerCharacter && buffSystem.ContainsKey(BuffNames.PlayerImmunity) == false)
            {
                buffSystem.Add(BuffNames.PlayerImmunity);
            }
        }

        /// <summary>
        /// Assigned as the vital's dieEvent. It stops the character in place but does not despawn
        /// it or remove it from CharacterManager; that happens later through Despawn.
        /// </summary>
        protected virtual void OnDie(DamageInfo damageInfo)
        {
            // 상태
            IsSpawned = false;
            IsDespawned = false;
            IsDied = true;

            // 캐릭터 애니메이션
            if (characterAnimator != null)
            {
                // A Suicide hitmark plays its own death animation instead of the normal one.
                if (damageInfo.HitmarkName == HitmarkNames.Suicide)
                {
                    characterAnimator.AnimationSuicide();
                }
                else
                {
                    characterAnimator.AnimationDie();
                }
            }

            // 캐릭터 커맨드 시스템 강제 Idle 상태로 변경
            if (commandSystem != null)
            {
                commandSystem.ForceResetCommand();
            }

            // 캐릭터 물리 컨트롤러
            if (physicsController != null)
            {
                physicsController.SetDirectionalInput(0.0f, 0.0f);
                physicsController.ResetVelocity();
                physicsController.ResetForceVelocityExtern();
                physicsController.ResetTargetToFollow();
            }

            // 버프 시스템 클리어
            if (buffSystem != null)
            {
                buffSystem.Clear();
            }

            // 패시브 시스템 클리어
            if (passiveSystem != null)
            {
                passiveSystem.Clear();
            }

            // 스택 시스템 클리어
            if (stackSystem != null)
            {
                stackSystem.Clear();
            }

            // 공격 시스템 클리어
            if (attackSystem != null)
            {
                attackSystem.StopNormalAttack();
                attackSystem.StopSkillAttackAll();
                attackSystem.StopDashAttack();
                attackSystem.StopDiveAttack();
                attackSystem.StopForceJumpAttack();
            }

            // 경로 컨트롤러
            if (pathController != null)
            {
                pathController.StopMove();
            }

            // 기존에 사용하던 원거리 공격 정리
            if (ammoSystem != null)
            {
                ammoSystem.ClearUCAmmo();
            }

            if (damageInfo.attacker != null)
            {
                // Death FX face the way the attacker was facing, or the way this character faced
                // if there was no attacker.
                facingRightOfDieFX = damageInfo.attacker.FacingRight;
            }
            else
            {
                facingRightOfDieFX = FacingRight;
            }

            // 콜백 이벤트
            if (onDieCallback != null)
            {
                // The die callback runs before the floating-text follow reset and before the vital
                // handlers are detached.
                onDieCallback.Invoke(this);
            }

            // 텍스트 Follow 오브젝트 리셋
            XFloatyTextManager.Instance.ResetFollowObject(HUDPoint);

            // 체력 이벤트 리스너 해제
            UnregisterVitalEventListener();
        }

        /// <summary>
        /// Called when the animator enters its die state; only then does the renderer switch to its
        /// death look.
        /// </summary>
        public virtual void OnAnimatorDieStateEnter()
        {
            if (characterRenderer != null)
            {
                characterRenderer.DieRenderer();
            }
        }

        // 회전
        public virtual void RefreshFlip()
        {
            // Turning is skipped when there is no physics controller, when facing is buff-locked,
            // when the animator refuses to turn, or during any forced movement.
            if (physicsController == null)
            {
                return;
            }

            if (IsBlockedState(BuffState.Face))
            {
                return;
            }

            if (characterAnimator.TryTurn() == false)
            {
                return;
            }

            // 강제 이동 중에는 회전하지 않는다.
            if (physicsController.CheckAppliedAnyForceVelocity())
            {
                return;
            }

            Vector3 newScaleValue = transform.localScale;

            // Only the sign of the scale changes: x 1.5 with velocity -2 becomes -1.5. Zero
            // horizontal velocity keeps the current facing.
            if (physicsController.Velocity.x > 0)
            {
                if (newScaleValue.x < 0.0f)
                {
                    newScaleValue.x *= -1.0f;
                }
            }
            else if (physicsController.Velocity.x < 0)
            {
                if (newScaleValue.x > 0.0f)
                {
                    newScaleValue.x *= -1.0f;
                }
            }

            transform.localScale = newScaleValue;

            // 발사체 플립
            if (ammoSystem != null)
            {
                // Live projectiles are told the new scale so they flip with their owner.
                ammoSystem.RefeshFlipAll(newScaleValue);
            }
        }

        // 타겟에게 얼굴 맞추기
        public virtual void ForceRefreshFlipWithTarget()
        {
            if (TargetVital == null)
            {
                return;
            }

            if (IsBlockedState(BuffState.Face))
            {
                return;
            }

            // Uses localScale and position rather than transform; equal x positions keep the
            // current facing.
            Vector3 newScaleValue = localScale;

            if (TargetVital.position.x > position.x)
            {
                if (newScaleValue.x < 0.0f)
                {
                    newScaleValue.x *= -1.0f;
                }
            }
            else if (TargetVital.position.x < position.x)
            {
                if (newScaleValue.x > 0.0f)
                {
                    newScaleValue.x *= -1.0f;
                }
            }

            localScale = newScaleValue;

            // 발사체 플립
            if (ammoSystem != null)
            {
                ammoSystem.RefeshFlipAll(newScaleValue);
            }
        }

        // 회전 강제 설정
        public virtual void ForceSetFlip(bool facingRight)
        {
            Vector3 newScaleValue = transform.localScale;

            // A Face-locked state leaves the scale unchanged, but the same scale is still written
            // back and passed on to projectiles.
            if (!IsBlockedState(BuffState.Face))
            {
                if (facingRight)
                {
                    if (newScaleValue.x < 0.0f)
                    {
                        newScaleValue.x *= -1.0f;
                    }
                }
                else
                {
                    if (newScaleValue.x > 0.0f)
                    {
                        newScaleValue.x *= -1.0f;
                    }
                }
            }

            transform.localScale = newScaleValue;

            // 발사체 플립
            if (ammoSystem != null)
            {
                ammoSystem.RefeshFlipAll(newScaleValue);
            }
        }

        // 초월 텍스트 생성
        public void SpawnFloatyPassiveText(PassiveNames passiveName)
        {
            // Each text helper skips null or empty strings and attaches to the matching anchor:
            // passive names and state texts to StatePoint, warnings to WarningPoint, immune texts
            // to ImmunePoint.
            string content = StringGetter.GetPassiveName(passiveName);
            if (!string.IsNullOrEmpty(content))
            {
                RegisterSpawnFloatyText(content, StatePoint);
            }
        }

        // 경고 텍스트 생성
        public void SpawnFloatyWarningText(WarningTypes warningName)
        {
            string content = StringGetter.GetWarningText(warningName);
            if (!string.IsNullOrEmpty(content))
            {
                RegisterSpawnFloatyText(content, WarningPoint);
            }
        }

        // 상태 텍스트 생성 (키)
        public void SpawnFloatyStateTextWithKey(string stringKey)
        {
            string content = JsonDataManager.FindStringClone(stringKey);
            if (!string.IsNullOrEmpty(content))
            {
                RegisterSpawnFloatyText(content, StatePoint);
            }
        }

        // 상태 텍스트 생성
        public void SpawnFloatyStateText(string content)
        {
            if (!string.IsNullOrEmpty(content))
            {
                RegisterSpawnFloatyText(content, StatePoint);
            }
        }

        // 면역 텍스트 생성
        public void SpawnFloatyImmuneText(string content)
        {
            if (!string.IsNullOrEmpty(content))
            {
                RegisterSpawnFloatyText(content, ImmunePoint);
            }
        }

        // 텍스트 풀 생성
        private void RegisterSpawnFloatyText(string content, Transform parent)
        {
            // 이미 사용중이면 시간 연장
            if (RegisteredFloatyTexts.ContainsKey(content))
            {
                RegisteredFloatyTexts[content].Recycle();
                return;
            }

            XFloatyText floatyText = XFloatyTextManager.Instance.RegisterSpawnContent(parent, content);
            if (floatyText != null)
            {
                RegisteredFloatyTexts.Add(content, floatyText);
                // The entry is removed when the text despawns, which lets the same string create a
                // new text afterwards.
                floatyText.AutoDespawn.RegisterCallbackDespawn(() =>
                {
                    RegisteredFloatyTexts.Remove(content);
                });
            }
        }

        // 디스폰 콜백
        public void RegisterDespawnCallback(UnityAction<Character> action)
        {
            // Single slot, so a second registration replaces the first; the die callback below
            // works the same way.
            onDespawnCallback = action;
        }

        // 디스폰 콜백 해지
        public void UnregisterDespawnCallback()
        {
            onDespawnCallback = null;
        }

        // 사망 콜백
        public void RegisterDieCallback(UnityAction<Character> action)
        {
            onDieCallback = action;
        }

        // 사망 콜백 해지
        public void UnregisterDieCallback()
        {
            onDieCallback = null;
        }

        protected void LogInfo(string format, params object[] args)
        {
            // Every character log goes out under the Character log category.
            AssetManager.LogInfo(LogInfoTypes.Character, format, args);
        }

        protected void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Character, format, args);
        }

        /// <summary>
        /// Maps each displayed string to its live floating text; entries are added in
        /// RegisterSpawnFloatyText and removed by the text's despawn callback.
        /// </summary>
        private Dictionary<string, XFloatyText> RegisteredFloatyTexts = new Dictionary<string, XFloatyText>();
    }
}
