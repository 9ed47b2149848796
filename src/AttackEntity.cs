/*
 * Runs one attack, skill or effect instance for a character. It loads a hitmark record by
 * HitmarkName, runs a cooldown timer with an optional progress bar, keeps a list of target vitals,
 * and computes damage through one shared DamageInfo. It also applies the buffs, forced velocities,
 * stacks, VFX and SFX that the record names. Initialize must run after HitmarkName is set and
 * after OnInit has found the Owner and built the cooldown, because it loads the record and then
 * the damage values and cooldown stats that read it. Activate starts an Activated-type cooldown
 * and fires activation effects, Deactivate calls Release to undo them, and TryAttackToTarget runs
 * blind, dodge, evasion, defence, reflect and damage checks in that order before OnAttack applies
 * the on-hit effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ObmeRix.UI;
using ObmeRix.Data;
using ObmeRix.Audio;

namespace ObmeRix
{
    /// <summary>
    /// The IPoolable hooks OnSpawn and OnDespawn are empty, so spawning from or returning to a Lean
    /// pool changes nothing here. Setup happens in OnInit and Initialize, and teardown happens in
    /// OnRelease and Release.
    /// </summary>
    public class AttackEntity : XBehaviour, Lean.Pool.IPoolable
    {
        #region Cooldown

        /// <summary>
        /// Built once in SetupCooldown, which runs from OnInit. Every cooldown method null-checks
        /// it, so calls made before OnInit either do nothing or log a warning.
        /// </summary>
        private XCooldown cooldown;

        /// <summary>
        /// Can be assigned in the inspector or replaced later by SetCooldownProgressBar. When it is
        /// null, the progress methods log a warning, but only for records with a positive
        /// CooldownTime.
        /// </summary>
        [SerializeField]
        private UICooldownProgressBar cooldownBar;

        /// <summary>
        /// Non-null while ProcessCooldown runs. StartCooldownTimer reads it to refuse a second
        /// timer. The coroutine clears it when it finishes, and StopCooldownTimer clears it when it
        /// cancels.
        /// </summary>
        private Coroutine cooldownCoroutine;

        /// <summary>
        /// 재사용 대기시간을 초기화한다.
        /// </summary>
        private void SetupCooldown()
        {
            // SetupCooldown is private and called only from OnInit, so the cooldown is bound to
            // whatever HitmarkName holds at init time. Changing HitmarkName later does not rebind
            // it.
            cooldown = new XCooldown();
            cooldown.SetHitmark(HitmarkName);
        }

        /// <summary>
        /// 전부터 가지고 있던 스탯을 적용한다.
        /// </summary>
        public void ApplyCooldownStat()
        {
            // Each guard logs and returns before any duration is set, so a failed call leaves the
            // cooldown's previous duration and reduction as they were. Reading DataHitmark loads
            // the record first if it is not loaded yet.
            if (DataHitmark == null)
            {
                LogWarning("재사용 대기시간 스탯을 적용할 수 없습니다. DataHitmark가 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            if (Owner == null)
            {
                LogWarning("재사용 대기시간 스탯을 적용할 수 없습니다. Owner가 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            if (Owner.statSystem == null)
            {
                LogWarning("재사용 대기시간 스탯을 적용할 수 없습니다. 스탯 시스템이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            if (cooldown == null)
            {
                LogWarning("재사용 대기시간 스탯을 적용할 수 없습니다. cooldown 클래스가 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            // The base CooldownTime from the record is set first, then at most one category of
            // reduction stat from the Owner is applied to it.
            cooldown.SetDuration(DataHitmark.CooldownTime);

            // The branches are tried in order and only the first match applies: attack methods,
            // then skill methods, then sub-weapon methods, then a linked core, then a linked gear.
            // A hitmark that matches none of them keeps the bare CooldownTime.
            if (XAttackComparer.IsAttack(DataHitmark.AttackMethod))
            {
                cooldown.ApplyAttackReductionStat(Owner);
            }
            else if (XAttackComparer.IsSkill(DataHitmark.AttackMethod))
            {
                cooldown.ApplySkillReductionStat(Owner);
            }
            else if (XAttackComparer.IsSubWeapon(DataHitmark.AttackMethod))
            {
                cooldown.ApplySubWeaponReductionStat(Owner);
            }
            else if (DataHitmark.LinkedCore != CoreNames.None)
            {
                // The linked core's name is passed along so the reduction can be looked up for
                // that specific core, not for an attack category.
                cooldown.ApplyHyperCoreReductionStat(Owner, DataHitmark.LinkedCore);
            }
            else if (DataHitmark.LinkedGear != GearNames.None)
            {
                cooldown.ApplyActiveGearReductionStat(Owner, DataHitmark.LinkedGear);
            }
        }

        /// <summary>
        /// progressBar를 설정한다.
        /// </summary>
        public void SetCooldownProgressBar(UICooldownProgressBar progressBar)
        {
            cooldownBar = progressBar;
            // The newly assigned bar has its slider and text cleared at once, so it starts empty
            // and does not show earlier values.
            ResetProgressValues();
        }

        /// <summary>
        /// 재사용 대기시간 스탯을 설정한다.
        /// </summary>
        public void SetCooldownReduction(float reduction)
        {
            if (cooldown != null)
            {
                // The value goes straight to the cooldown object. It is silently ignored before
                // OnInit has built the cooldown.
                cooldown.SetReduction(reduction);
            }
        }

        /// <summary>
        /// 재사용 대기시간을 일정 비율 만큼 감소한다.
        /// </summary>
        public void ReduceCooldown(float percent)
        {
            if (cooldown != null)
            {
                // The percent is passed through unchanged, and XCooldown decides how it maps to a
                // fraction. Because ProcessCooldown rereads Duration on every tick, a reduction
                // during a running timer shortens the time left.
                cooldown.ReduceDuration(percent);
            }
        }

        /// <summary>
        /// 재사용 대기시간을 고정된 값 만큼 감소한다.
        /// </summary>
        public void ReduceFixedCooldown(float fixedReduction)
        {
            if (cooldown != null)
            {
                // Same as ReduceCooldown but with an absolute amount. A running timer also picks
                // this up on its next tick.
                cooldown.ReduceFixedDuration(fixedReduction);
            }
        }

        /// <summary>
        /// 재사용 대기시간을 시작한다.
        /// </summary>
        public void StartCooldown(CooldownTypes cooldownType)
        {
            if (DataHitmark == null)
            {
                LogWarning("재사용 대기시간을 시작할 수 없습니다. DataHitmark가 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            // The type check passes when the record's CooldownType equals the caller's type, or
            // when the caller passes CooldownTypes.All. For example, Activate passes Activated, so
            // a record with any other CooldownType logs a mismatch and no timer starts.
            if (DataHitmark.CooldownType != cooldownType && cooldownType != CooldownTypes.All)
            {
                LogWarning("재사용 대기시간을 시작할 수 없습니다. 타입이 일치하지 않습니다. {0}, {1}!={2}", LogString.ToLogString(HitmarkName), DataHitmark.CooldownType, cooldownType);
                return;
            }

            if (cooldown == null)
            {
                LogWarning("재사용 대기시간을 시작할 수 없습니다. cooldown 클래스가 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            // When the cooldown reports that the Owner should ignore it, the method returns
            // quietly, without a warning and without starting a timer.
            if (cooldown.CheckIgnore(Owner))
            {
                return;
            }

            // A zero or negative duration is rejected here with a warning instead of starting a
            // coroutine whose loop would end before its first tick.
            if (cooldown.Duration <= 0f)
            {
                LogWarning("재사용 대기시간을 시작할 수 없습니다. 지속시간이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            StartCooldownTimer();
        }

        /// <summary>
        /// 재사용 대기시간을 시작한다.
        /// </summary>
        private void StartCooldownTimer()
        {
            if (cooldown == null)
            {
                return;
            }

            // A running timer is left alone rather than restarted, so calling StartCooldown during
            // a cooldown neither resets nor extends it.
            if (cooldownCoroutine != null)
            {
                return;
            }

            // The coroutine runs on this component, and its handle is kept so StopCooldownTimer
            // can cancel it.
            cooldownCoroutine = StartCoroutine(ProcessCooldown());
        }

        /// <summary>
        /// 재사용 대기시간을 강제로 중지한다.
        /// </summary>
        public void StopCooldownTimer()
        {
            if (cooldown != null)
            {
                if (cooldownCoroutine != null)
                {
                    // The coroutine is stopped before the values are reset, so it cannot write
                    // progress or fire the completion event after the reset.
                    StopCoroutine(cooldownCoroutine);
                    cooldownCoroutine = null;
                }

                cooldown.ResetValues();
            }

            // The bar is cleared even when no cooldown object exists, so a manual stop always
            // leaves the UI empty.
            ResetProgressValues();
        }

        /// <summary>
        /// 재사용 대기시간을 처리한다.
        /// </summary>
        private IEnumerator ProcessCooldown()
        {
            float elapsedTime = 0f;
            // lastTime holds the remaining seconds. It starts at the full duration and is
            // recomputed after each physics step.
            float lastTime = cooldown.Duration;

            // The cooldown is marked active and its elapsed time zeroed before the first wait, so
            // IsCooldown reads true from the very first frame.
            cooldown.SetCooldown(true);
            cooldown.ResetElapsedTime();

            // One WaitForFixedUpdate instance is reused for every tick, so the timer advances once
            // per physics step. For example, a Duration of 2 with a fixedDeltaTime of 0.02
            // finishes after 100 steps.
            var wait = new WaitForFixedUpdate();
            // Duration is reread on every pass. A reduction applied mid-timer moves the end point,
            // and the loop exits at the next check once elapsed time reaches it.
            while (elapsedTime < cooldown.Duration)
            {
                yield return wait;

                // AddElapsedTime returns the running total kept inside the cooldown object, and
                // the local copy is replaced with it. That keeps the cooldown's own elapsed time
                // as the source of truth.
                elapsedTime = cooldown.AddElapsedTime(Time.fixedDeltaTime);
                // Remaining time is duration minus elapsed. For example, a duration of 5 with 1.5
                // seconds elapsed gives 3.5, which is pushed to the bar.
                lastTime = cooldown.Duration - elapsedTime;

                SetProgressValues(lastTime);
            }

            // 완료상태로 전환
            cooldown.ResetValues();

            // The completion event fires only after the cooldown has been reset, so listeners
            // already see the attack as ready.
            if (cooldownBar != null)
            {
                cooldownBar.CallCompletedEvent();
            }

            ResetProgressValues();
            // The handle is cleared last, so a new StartCooldownTimer can begin only after all
            // completion work has run.
            cooldownCoroutine = null;
        }

        /// <summary>
        /// progressBar의 값을 설정한다.
        /// </summary>
        public void SetProgressValues(float lastTime)
        {
            if (cooldownBar != null)
            {
                // The slider shows the fraction of time remaining, which falls from 1 toward 0.
                // For example, 3.5 seconds left of 5 gives 0.7. This overload divides by the
                // cooldown object's Duration, so it needs that object to exist whenever a bar is
                // set.
                cooldownBar.SetSliderValue(lastTime / cooldown.Duration);
                cooldownBar.SetLastTimeText(lastTime);
            }
            else if (m_hitmarkData != null && m_hitmarkData.CooldownTime > 0f)
            {
                LogWarning("공격 독립체의 재사용 대기 ProgressBar가 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
            }
        }

        /// <summary>
        /// progressBar의 값을 설정한다.
        /// </summary>
        public void SetProgressValues(float lastTime, float duration)
        {
            if (cooldownBar != null)
            {
                // This overload takes the duration from the caller, so it can show a timer that is
                // not this entity's cooldown. The caller must pass a nonzero duration.
                cooldownBar.SetSliderValue(lastTime / duration);
                cooldownBar.SetLastTimeText(lastTime);
            }
            else if (m_hitmarkData != null && m_hitmarkData.CooldownTime > 0f)
            {
                LogWarning("공격 독립체의 재사용 대기 ProgressBar가 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
            }
        }

        /// <summary>
        /// progressBar의 값을 초기화한다.
        /// </summary>
        public void ResetProgressValues()
        {
            if (cooldownBar != null)
            {
                // The text and the slider are both reset. The bar's own methods decide which
                // values "reset" means.
                cooldownBar.ResetLastTimeText();
                cooldownBar.ResetSliderValue();
            }
            else if (m_hitmarkData != null && m_hitmarkData.CooldownTime > 0f)
            {
                LogWarning("공격 독립체의 재사용 대기 ProgressBar가 설정되어있지 않습니다. {0}", LogString.ToLogString(HitmarkName));
            }
        }

        public UICooldownProgressBar CooldownProgressBar
        {
            get
            {
                // The null check does not change the result: the getter returns the assigned bar
                // or null.
                if (cooldownBar != null)
                {
                    return cooldownBar;
                }

                return null;
            }
        }

        public bool IsCooldown
        {
            get
            {
                // Reads false until OnInit has built the cooldown object. After that it follows
                // the cooldown's own flag, which ProcessCooldown sets when the timer starts.
                if (cooldown != null)
                {
                    if (cooldown.IsCooldown)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion // Cooldown

        #region Target

        public Vital TargetVital
        {
            get
            {
                // Returns the first registered target. When the record does not register targets,
                // the list holds at most one vital, so this is the single current target.
                if (TargetVitals.Count > 0)
                {
                    return TargetVitals[0];
                }

                return null;
            }
        }

        /// <summary>
        /// 공격 독립체의 타겟을 추가한다.
        /// </summary>
        public virtual void AddTarget(Vital vital)
        {
            // Null vitals and vitals that are already dead are ignored. If DataHitmark is null,
            // nothing is added either.
            if (vital == null)
            {
                return;
            }

            if (vital.CheckDied())
            {
                return;
            }

            if (DataHitmark != null)
            {
                if (DataHitmark.RegisterTargets)
                {
                    // With RegisterTargets on, distinct vitals collect in the order they were hit,
                    // and a duplicate is skipped using the list's equality check.
                    if (!TargetVitals.Contains(vital))
                    {
                        TargetVitals.Add(vital);
                        LogInfo("공격 독립체의 타겟을 추가한다. {0}", vital.GetHierarchyPath());
                    }
                }
                else
                {
                    // With RegisterTargets off, each call replaces the whole list with this one
                    // vital.
                    TargetVitals.Clear();
                    TargetVitals.Add(vital);
                    LogInfo("공격 독립체의 단일 타겟을 설정한다. {0}", vital.GetHierarchyPath());
                }
            }
        }

        /// <summary>
        /// 공격 독립체의 타겟을 삭제한다.
        /// </summary>
        public void RemoveTarget(Vital vital)
        {
            for (int i = 0; i < TargetVitals.Count; i++)
            {
                // Targets are matched by SID rather than by reference. Only the first match is
                // removed, and the loop stops right away so the index shift from RemoveAt cannot
                // skip an entry.
                if (TargetVitals[i].SID == vital.SID)
                {
                    TargetVitals.RemoveAt(i);
                    LogInfo("공격 독립체의 타겟을 삭제한다. {0}", vital.GetHierarchyPath());
                    break;
                }
            }
        }

        /// <summary>
        /// 공격 독립체의 타겟을 모두 삭제한다.
        /// </summary>
        public void ClearTargets()
        {
            // Clears every target at once. Unlike RemoveTarget, it logs no vital paths.
            TargetVitals.Clear();
            LogInfo("공격 독립체의 타겟을 모두 삭제한다.");
        }

        /// <summary>
        /// 피해 인덱스에 해당하는 타겟을 반환한다.
        /// </summary>
        public Vital GetTargetWithDamageIndex()
        {
            // The target is chosen in three steps: the target at DamageIndex, then the first
            // target, then the Owner's own vital when the record marks the damage as
            // self-inflicted. For example, with two targets and DamageIndex 2, the index is past
            // the end, so the first target is returned.
            if (TargetVitals.Count > DamageIndex)
            {
                return TargetVitals[DamageIndex];
            }

            if (TargetVital != null)
            {
                return TargetVital;
            }

            // This reads m_hitmarkData directly, so the record must already be loaded when no
            // target is found.
            if (m_hitmarkData.IsDamageSelf)
            {
                return Owner.MyVital;
            }

            return null;
        }

        #endregion // Target

        /// <summary>
        /// Set to true by Activate. Deactivate sets it to false only after Release has run.
        /// </summary>
        public bool IsActivated { get; protected set; }

        #region Hitmark

        /// <summary>
        /// The key used to load the hitmark record. LoadHitmarkData fails and logs an error while
        /// it is None.
        /// </summary>
        public HitmarkNames HitmarkName;
        public string HitmarkNameString;

        /// <summary>
        /// An integer view of HitmarkName through BitConvert. Setting it changes HitmarkName but
        /// does not reload m_hitmarkData or rebind the cooldown.
        /// </summary>
        public int HitmarkTID
        {
            get { return BitConvert.Enum32ToInt(HitmarkName); }
            set { HitmarkName = BitConvert.IntToEnum32<HitmarkNames>(value); }
        }

        public HitmarkData DataHitmark
        {
            get
            {
                // The record is loaded lazily on the first read. While HitmarkName is None, every
                // read retries, logs an error and returns null.
                if (m_hitmarkData == null)
                {
                    LoadHitmarkData();
                }

                return m_hitmarkData;
            }
        }

        #endregion // Hitmark

        /// <summary>
        /// Found from the parent hierarchy in OnInit, or set through SetOwner. Most effect, mana
        /// and velocity methods read it.
        /// </summary>
        public Character Owner;

        #region Assets

        /// <summary>
        /// Once set, Initialize skips resetting the hit indices and the SFX wait. It is also passed
        /// to every FVInfo.SetUp that takes a projectile.
        /// </summary>
        public Projectile Projectile;
        /// <summary>
        /// A second entity that ApplyAnother activates, but only when its own linked-core check
        /// passes.
        /// </summary>
        public AttackEntity Another;
        /// <summary>
        /// When present, it receives HitmarkName and loads its area data in LoadAttackableData.
        /// CheckTargetInArea depends on it.
        /// </summary>
        public MonsterAttackableArea AttackableArea;

        #endregion // Assets

        #region Attack

        /// <summary>
        /// Only Weapon is tested in this class: InitializeDamageInfo resets the damage info only
        /// when ParentType is Weapon.
        /// </summary>
        public enum ParentTypes
        {
            None = 0,
            Weapon = 1,
            Projectile = 2,
            Buff = 3,
            Passive = 4,
            Stack = 5,
            Core = 6,
        }

        public ParentTypes ParentType;

        /// <summary>
        /// A public list that AddTarget, RemoveTarget, ClearTargets and both death handlers change.
        /// TargetVital and GetTargetWithDamageIndex read from it.
        /// </summary>
        public List<Vital> TargetVitals = new List<Vital>();

        /// <summary>
        /// DamageIndex is copied into the damage info on each hit, picks the target in
        /// GetTargetWithDamageIndex, and lets the first-damage sound play only while it is 0.
        /// IntervalDamageIndex likewise lets the interval sound play only while it is 0.
        /// </summary>
        public int DamageIndex;         // 타격 반복공격시 사용하는 인덱스
        public int IntervalDamageIndex; // 타격 간격 주기시 사용하는 인덱스

        public int Grade = 1;
        public int Level = 1;

        /// <summary>
        /// While true, PlayDamageSFX stays silent. The coroutine handle keeps a second wait from
        /// starting while one is pending.
        /// </summary>
        private bool m_isWaitForSpawnDamageSFX;
        private Coroutine m_coroutineWaitForSpawnDamageSFX;

        /// <summary>
        /// One DamageInfo is reused for every hit, so its target, index, charge and result are
        /// overwritten on each call. Anything that reads it afterwards sees the latest hit.
        /// </summary>
        protected DamageInfo m_damageInfo = new DamageInfo();
        /// <summary>
        /// Every entry is reset by ResetChainProjectileInfo and overwritten by
        /// SetAttackEntityChainProjectileInfo. An empty list makes both do nothing.
        /// </summary>
        public List<XChainProjectile> ChainProjectiles = new List<XChainProjectile>();

        public AttackMethods AttackMethod
        {
            // This and the other pass-through properties below read DataHitmark with no null
            // check, so they need a HitmarkName that loads a record.
            get { return DataHitmark.AttackMethod; }
        }

        public AttackEntityTypes AttackEntityType
        {
            get { return DataHitmark.AttackEntityType; }
        }

        public float CooldownTime
        {
            get { return DataHitmark.CooldownTime; }
        }

        public LayerMask DamageLayer
        {
            get { return DataHitmark.DamageLayer; }
        }

        public bool AutoCharged
        {
            get { return DataHitmark.AutoCharged; }
        }

        public float MinCharge
        {
            get { return DataHitmark.MinCharge; }
        }

        public float MaxCharge
        {
            get { return DataHitmark.MaxCharge; }
        }

        /// <summary>
        /// Stored by SetChargeRate. TryAttackToTarget takes its own chargeValue argument and does
        /// not read this field.
        /// </summary>
        public float ChargeRate;

        public float Distance
        {
            get
            {
                if (DataHitmark != null)
                {
                    // A box gives half its width and a circle gives its radius. For example, a
                    // BoxWidth of 4 gives a distance of 2. Other area types, or a missing record,
                    // give 0.
                    switch (DataHitmark.AreaType)
                    {
                        case HitmarkAreaTypes.Box:
                            return DataHitmark.BoxWidth * 0.5f;

                        case HitmarkAreaTypes.Circle:
                            return DataHitmark.CircleRadius;
                    }
                }

                return 0f;
            }
        }

        public int AnotherCount
        {
            get { return m_anotherCount; }
        }

        public int AnotherMaxCount
        {
            get { return m_anotherMaxCount; }
        }

        /// <summary>
        /// Only stored and read through the setters and getters above. Nothing in this class
        /// increments or compares them.
        /// </summary>
        protected int m_anotherCount;
        protected int m_anotherMaxCount;

        public int DefaultDamage
        {
            get
            {
                // Returns the base damage last loaded into the damage info. This value is not
                // recalculated on read.
                if (m_damageInfo != null)
                {
                    return m_damageInfo.defaultDamageValue;
                }

                return 0;
            }
        }

        #endregion // Attack

        #region Component

        /// <summary>
        /// RegisterVFX adds only effects whose Duration is approximately zero. ClearRegisteredVFX
        /// force-despawns them during Release.
        /// </summary>
        private List<AutoDespawn> VFXs = new List<AutoDespawn>();

        #endregion // Component

        protected HitmarkData m_hitmarkData;
        protected BuffData m_buffData;
        protected float m_angleToTarget = 0f;

        #region Custom Position

        /// <summary>
        /// When UseFollow is on, Update copies FollowTransform's position every frame. With a null
        /// FollowTransform, it does nothing.
        /// </summary>
        public bool UseFollow;
        public Transform FollowTransform;

        #endregion // Custom Position

        #region DONT DESTROY ON LOAD

        protected override void OnInit()
        {
            base.OnInit();

            // Owner is the first Character found up the parent chain. It and the cooldown must
            // exist before Initialize applies cooldown stats, or ApplyCooldownStat only logs
            // warnings.
            Owner = ComponentEx.FindFirstParentCompnent<Character>(this);
            SetupCooldown();
        }

        protected override void OnRelease()
        {
            base.OnRelease();

            // Cancels any running cooldown coroutine and clears the bar, so no timer keeps writing
            // after release.
            StopCooldownTimer();
        }

        #endregion // DONT DESTROY ON LOAD

        private void Update()
        {
            if (UseFollow)
            {
                if (FollowTransform != null)
                {
                    // Runs every frame rather than in a fixed step, so the entity tracks the
                    // transform's rendered position.
                    position = FollowTransform.position;
                }
            }
        }

        #region IPoolable Interface

        public bool IsPoolable;

        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        #endregion // IPoolable Interface

        #region Make AttackEntity

        /// <summary>
        /// 공격 독립체를 초기화한다.
        /// </summary>
        public virtual void Initialize()
        {
            // The order matters: the record must load before the attackable area, the damage info,
            // the damage values and the cooldown stats read it. When HitmarkName is None, all of
            // these steps are skipped.
            if (LoadHitmarkData())
            {
                LoadAttackableData();
                InitializeDamageInfo();
                InitializeDamageValue();

                // 스탯 적용
                ApplyCooldownStat();

                // 독립체가 투사체라면 초기화하지 않도록 수정
                if (Projectile == null)
                {
                    // Because of this branch, an entity with a Projectile keeps its damage indices
                    // and any pending SFX wait across repeated Initialize calls.
                    ResetDamageIndex();
                    ResetIntervalDamageIndex();
                    ResetWaitingSpawnDamageSFX();
                }
            }

            // Runs even when loading failed, so every Initialize cancels a running cooldown and
            // clears the progress bar.
            StopCooldownTimer();
        }

        /// <summary>
        /// 히트마크 데이터 정보를 설정한다.
        /// </summary>
        private bool LoadHitmarkData()
        {
            if (HitmarkName != HitmarkNames.None)
            {
                // Success here only means HitmarkName is not None. The record itself is whatever
                // FindHitmarkDataClone returns for that name.
                m_hitmarkData = JsonDataManager.FindHitmarkDataClone(HitmarkName);
                return true;
            }
            else
            {
                Log.Error("공격 독립체의 히트마크 데이터를 읽어오는데 실패하였습니다. {0}, {1}",
                    LogString.ToLogString(HitmarkName), this.GetHierarchyPath());
            }

            return false;
        }

        /// <summary>
        /// 공격 범위를 생성합니다.
        /// </summary>
        private bool LoadAttackableData()
        {
            if (AttackableArea != null)
            {
                // HitmarkName is pushed into the area before it loads, so the area reads data for
                // the same hitmark as this entity.
                AttackableArea.HitmarkName = HitmarkName;
                AttackableArea.LoadAttackableAreaData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 데이터를 로드한다.
        /// </summary>
        public override void LoadData()
        {
            // 히트마크 데이터 설정
            if (LoadHitmarkData())
            {
                // 공격 범위 생성
                LoadAttackableData();
            }
        }

        // m_damageInfo 초기화
        private void InitializeDamageInfo()
        {
            if (m_damageInfo == null)
            {
                return;
            }

            // Only weapon-parented entities reset their damage info here. Other parent types keep
            // earlier values such as grade and level, while the hitmark and entity links are
            // rebound.
            if (ParentType == ParentTypes.Weapon)
            {
                m_damageInfo.Reset();
            }

            m_damageInfo.SetHitmark(HitmarkName);
            m_damageInfo.SetAttackEntity(this);
        }

        public void InitializeDamageValue()
        {
            if (m_damageInfo != null)
            {
                // The default damage loads first because the additional damage value is loaded on
                // top of it.
                m_damageInfo.LoadDefaultDamage();
                m_damageInfo.LoadAdditionalDamageValue();
            }
        }

        /// <summary>
        /// core 정보를 갖고 있는 조건까지 검색 후 core type을 반환
        /// </summary>
        public CoreTypes GetOwnerCoreType()
        {
            // 덮어쓰기한 코어가 있다면 덮어씀
            if (m_hitmarkData.DamageCore != CoreTypes.None)
            {
                // The priority is: an explicit DamageCore on the record wins; next, the type of
                // the LinkedCore's record, if that record is found.
                return m_hitmarkData.DamageCore;
            }
            else if (m_hitmarkData.LinkedCore != CoreNames.None)
            {
                var coreData = JsonDataManager.FindCoreDataClone(m_hitmarkData.LinkedCore);
                if (coreData != null)
                {
                    return coreData.Type;
                }
            }

            // When a linked core's record is missing, control falls through to here. A linked gear
            // or BlockEnchantCore then forces None before any method-based lookup is tried.
            if (m_hitmarkData.LinkedGear != GearNames.None)
            {
                return CoreTypes.None;
            }
            else if (m_hitmarkData.BlockEnchantCore)
            {
                return CoreTypes.None;
            }
            else
            {
                // Otherwise the core comes from GameApp.data.core, chosen by attack category: the
                // weapon core for normal, charge and skill attacks and their projectile forms, the
                // dash core for DashAttack, and the sub-weapon core for sub-weapon methods. Any
                // other method, or a missing core entry, gives None.
                switch (AttackMethod)
                {
                    // 무기 코어 적용
                    case AttackMethods.NormalAttack:
                    case AttackMethods.ChargeAttack:
                    case AttackMethods.SkillAttack:
                    case AttackMethods.ProjectileNormal:
                    case AttackMethods.ProjectileCharge:
                    case AttackMethods.ProjectileSkill:
                    {
                        var data = GameApp.data.core.Find(CoreAttackMethods.Weapon);
                        if (data != null)
                        {
                            return data.GetCoreType();
                        }
                    }
                    break;

                    // 대쉬어택은 대쉬 코어
                    case AttackMethods.DashAttack:
                    {
                        var data = GameApp.data.core.Find(CoreAttackMethods.Dash);
                        if (data != null)
                        {
                            return data.GetCoreType();
                        }
                    }
                    break;

                    // 보조무기 코어 적용
                    case AttackMethods.SubWeaponAttack:
                    case AttackMethods.ProjectileSubWeapon:
                    {
                        var data = GameApp.data.core.Find(CoreAttackMethods.SubWeapon);
                        if (data != null)
                        {
                            return data.GetCoreType();
                        }
                    }
                    break;
                }
            }

            return CoreTypes.None;
        }

        /// <summary>
        /// CharacterStateTypes에서 사용하는 AttackMethods 값으로 변환한다.
        /// </summary>
        public CharacterAttackTypes GetAttackType()
        {
            // The categories are tested in order (attack, skill, sub-weapon, dash), and the first
            // match decides. Anything else maps to None.
            if (XAttackComparer.IsAttack(AttackMethod))
            {
                return CharacterAttackTypes.Attack;
            }
            else if (XAttackComparer.IsSkill(AttackMethod))
            {
                return CharacterAttackTypes.Skill;
            }
            else if (XAttackComparer.IsSubWeapon(AttackMethod))
            {
                return CharacterAttackTypes.SubWeapon;
            }
            else if (XAttackComparer.IsDash(AttackMethod))
            {
                return CharacterAttackTypes.DashAttack;
            }

            return CharacterAttackTypes.None;
        }

        #endregion // Make AttackEntity

        #region Instance Control

        public void SetOwner(Character owner)
        {
            // RegisterGlobalEvent and UnregisterGlobalEvent choose their event by Owner's type. If
            // Owner changes between those two calls, they pick different events.
            Owner = owner;
        }

        public void ResetAnotherCount()
        {
            m_anotherCount = 0;
        }

        public void SetAnotherCount(int anotherCount)
        {
            m_anotherCount = anotherCount;
        }

        public void SetAnotherMaxCount(int anotherMaxCount)
        {
            m_anotherMaxCount = anotherMaxCount;
        }

        /// <summary>
        /// 고성능 엔진부의 등급을 설정합니다.
        /// </summary>
        public void SetGrade(int grade)
        {
            // The grade is mirrored into the damage info, where ApplyDamageBuff reads it for buffs
            // that inherit level.
            Grade = grade;

            if (m_damageInfo != null)
            {
                m_damageInfo.grade = grade;
            }
        }

        /// <summary>
        /// 레벨을 설정합니다.
        /// </summary>
        public virtual void SetLevel(int level)
        {
            // Level also scales the hit count in GetInterval, sets the VFX level, and is passed
            // when ApplyAttackBuff replaces an inherited-level buff.
            Level = level;

            if (m_damageInfo != null)
            {
                m_damageInfo.level = level;
            }
        }

        /// <summary>
        /// 패링 데미지를 설정합니다.
        /// 공격력 계산 참조 값도 동일하게 설정됩니다.
        /// </summary>
        public void SetCustomDamage(int parryingDamage)
        {
            if (m_damageInfo != null)
            {
                // The custom value replaces the base damage. Additional damage is then reloaded so
                // it is computed from the new base.
                m_damageInfo.SetCustomDamageValue(parryingDamage);
                m_damageInfo.LoadAdditionalDamageValue();
            }
        }

        /// <summary>
        /// 계산 참조 값을 설정합니다.
        /// </summary>
        public void SetCustomReferenceValue(int referenceValue)
        {
            // 비례 데이터가 존재하지 않을 경우
            if (m_hitmarkData.ProportionalValue <= 0f)
            {
                return;
            }

            // Reached only when the record has a positive ProportionalValue. A missing damage info
            // also ends the call with no change.
            if (m_damageInfo == null)
            {
                return;
            }

            // 패링데미지로 비례 데미지를 다시 계산합니다.
            var proportionalDamage = m_damageInfo.CalculateProportionalDamage(referenceValue);

            // The proportional result replaces the damage value in the same way as
            // SetCustomDamage, and additional damage is reloaded on top of it.
            m_damageInfo.SetCustomDamageValue(proportionalDamage);
            m_damageInfo.LoadAdditionalDamageValue();
        }

        /// <summary>
        /// 차징 공격이 있는 경우 차징 비율을 설정한다.
        /// </summary>
        public void SetChargeRate(float chargeValue)
        {
            // Only stores the value. Damage calculation takes its charge from the chargeValue
            // passed to TryAttackToTarget.
            ChargeRate = chargeValue;
        }

        /// <summary>
        /// 피해량을 반환한다.
        /// </summary>
        public int GetDamage()
        {
            if (m_damageInfo != null)
            {
                // The default damage is reloaded before each calculation, so the result reflects
                // current stats. Because the damage info is shared, this also overwrites the
                // stored result of the last hit.
                m_damageInfo.LoadDefaultDamage();
                m_damageInfo.CalculateResultDamage();
                return m_damageInfo.resultDamageValue;
            }

            return 0;
        }

        #region Chain Projectile Info

        /// <summary>
        /// 연쇄 투사체 정보를 초기화 합니다.
        /// </summary>
        protected void ResetChainProjectileInfo()
        {
            for (int i = 0; i < ChainProjectiles.Count; i++)
            {
                // Every chain entry is reset with RegisterTargetTypes.None.
                ChainProjectiles[i].Reset(RegisterTargetTypes.None);
            }
        }

        /// <summary>
        /// 해당 공격에 대한 연쇄공격 투사체 설정값을 교체합니다.
        /// </summary>
        public void SetAttackEntityChainProjectileInfo(XChainProjectile chainProjectileInfo)
        {
            for (int i = 0; i < ChainProjectiles.Count; i++)
            {
                // The same info is applied to every chain entry in the list.
                ChainProjectiles[i].Replace(chainProjectileInfo);
            }
        }

        #endregion // Chain Projectile Info

        #region DamageIndex

        /// <summary>
        /// 피해 인덱스를 설정한다.
        /// </summary>
        public void ResetDamageIndex()
        {
            DamageIndex = 0;
        }

        /// <summary>
        /// 피해 인덱스를 설정한다.
        /// </summary>
        public void SetDamageIndex(int damageIndex)
        {
            DamageIndex = damageIndex;
        }

        /// <summary>
        /// 피해 인덱스를 설정한다.
        /// </summary>
        public void AddDamageIndex()
        {
            // No upper bound is enforced. Once the index passes the end of TargetVitals,
            // GetTargetWithDamageIndex falls back to the first target.
            DamageIndex++;
        }

        /// <summary>
        /// 타격 간격 주기 인덱스를 설정한다.
        /// </summary>
        public void ResetIntervalDamageIndex()
        {
            IntervalDamageIndex = 0;
        }

        /// <summary>
        /// 타격 간격 주기 인덱스를 설정한다.
        /// </summary>
        public void AddIntervalDamageIndex()
        {
            // No upper bound is enforced. PlayIntervalDamageSFX plays only while this index is 0.
            IntervalDamageIndex++;
        }

        #endregion // DamageIndex

        #region Interval

        /// <summary>
        /// 피해 에임 코루틴을 처리중에는 함부로 상태를 변경할 수 없음
        /// </summary>
        public void WaitForSpawnDamageSFX(float waitTime)
        {
            // A wait of zero or less starts nothing, and a call made while a wait is pending is
            // ignored rather than restarting the timer.
            if (waitTime > 0f)
            {
                if (m_coroutineWaitForSpawnDamageSFX == null)
                {
                    m_isWaitForSpawnDamageSFX = true;
                    // ResetWaitingSpawnDamageSFX is passed as the callback that clears both the
                    // flag and the handle.
                    m_coroutineWaitForSpawnDamageSFX = CoroutineNextTimer(waitTime, ResetWaitingSpawnDamageSFX);
                }
            }
        }

        private void ResetWaitingSpawnDamageSFX()
        {
            // Only the flag and the handle are cleared here. The timer coroutine is not stopped,
            // so when Release calls this, a pending timer can still invoke it again later.
            m_isWaitForSpawnDamageSFX = false;
            m_coroutineWaitForSpawnDamageSFX = null;
        }

        #endregion // Interval

        #region Confirm

        ///<summary>투사체를 설정한다.</summary> 
        public void SetProjectile(Projectile ownerProjectile)
        {
            // A null argument is ignored, so this method can set a projectile but never clear one.
            if (ownerProjectile != null)
            {
                Projectile = ownerProjectile;
            }
        }

        /// <summary>
        /// 연결된 코어를 소지중일 시 Acticate 가능
        /// </summary>
        public bool CheckLinkedCore()
        {
            // Returns true when there is no record or no linked core. It returns false only when a
            // linked core is named but GameApp.data.core does not contain it.
            if (DataHitmark != null)
            {
                if (DataHitmark.LinkedCore != CoreNames.None)
                {
                    if (GameApp.data.core.ContainsKey(DataHitmark.LinkedCore))
                    {
                        return true;
                    }

                    return false;
                }
            }

            return true;
        }

        #endregion // Confirm

        #endregion // Instance Control

        #region Activate - Deactivate

        /// <summary>
        /// 활성화를 처리한다.
        /// </summary>
        public virtual void Activate()
        {
            LogInfo("공격 독립체를 활성화한다. {0}", LogString.ToLogString(HitmarkName));

            // The flag is set before the effects fire. The cooldown only starts if the record's
            // CooldownType is Activated, and the VFX spawns at the entity's own position.
            IsActivated = true;

            // 재사용 대기시간을 시작한다.
            StartCooldown(CooldownTypes.Activated);

            // 포스 벨로시티 적용
            ApplyActivateFV();

            // 버프를 추가합니다.
            ApplyActivateBuff();

            // VFX를 생성합니다.
            SpawnActivateVFX(this.position);

            // SFX를 생성합니다.
            PlayActivateSFX();
        }

        /// <summary>
        /// 비활성화를 처리한다.
        /// </summary>
        public virtual void Deactivate()
        {
            LogInfo("공격 독립체를 비활성화한다. {0}", LogString.ToLogString(HitmarkName));

            // Release runs while IsActivated is still true, so overrides of Release still see the
            // entity as active.
            Release();

            IsActivated = false;
        }

        /// <summary>
        /// 공격 독립체를 적용한다.
        /// </summary>
        public virtual bool Apply()
        {
            LogInfo("공격 독립체를 적용한다. {0}", LogString.ToLogString(HitmarkName));

            // The base version only logs and reports that nothing was applied.
            return false;
        }

        /// <summary>
        /// 공격 독립체를 실행한다.
        /// </summary>
        public virtual bool Execute()
        {
            LogInfo("공격 독립체를 실행한다. {0}", LogString.ToLogString(HitmarkName));

            // The base version only logs and reports that nothing was executed.
            return false;
        }

        /// <summary>
        /// 공격 독립체를 해제한다.
        /// </summary>
        public virtual void Release()
        {
            LogInfo("공격 독립체를 해제한다. {0}", LogString.ToLogString(HitmarkName));

            // Removes the record's release buff and resets the animation-start and activate forced
            // velocities. The attack-event velocity is not reset here; ReleaseAttackEventFV
            // handles it separately.
            ReleaseBuff();
            ReleaseAnimationStartFV();
            ReleaseActivateFV();

            // Both hit indices return to 0, so the first-damage and interval sounds can play again
            // on the next use.
            ResetDamageIndex();
            ResetIntervalDamageIndex();

            ResetWaitingSpawnDamageSFX();

            // Only effects that RegisterVFX kept, which are the zero-duration ones, are
            // force-despawned.
            ClearRegisteredVFX();
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // A player-owned entity listens for monster deaths to drop dead monsters from its
            // targets. Any other owner listens for the player's death instead.
            if (Owner is PlayerCharacter)
            {
                GlobalEvent<MonsterCharacter>.Register(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
            }
            else
            {
                GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            // Must mirror RegisterGlobalEvent's choice. That choice depends on Owner's type at the
            // time of the call.
            if (Owner is PlayerCharacter)
            {
                GlobalEvent<MonsterCharacter>.Unregister(GlobalEventType.MONSTER_CHARACTER_DIED, OnMonsterCharacterDied);
            }
            else
            {
                GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
            }
        }

        protected void OnMonsterCharacterDied(MonsterCharacter target)
        {
            // Drops the first target whose SID matches the dead monster and then stops searching.
            for (int i = 0; i < TargetVitals.Count; i++)
            {
                if (TargetVitals[i].SID == target.SID)
                {
                    TargetVitals.RemoveAt(i);
                    break;
                }
            }
        }

        protected void OnPlayerCharacterDied()
        {
            // The player's vital is removed by reference, and only when a player character
            // currently exists.
            if (CharacterManager.playerCharacter != null)
            {
                if (TargetVitals.Contains(CharacterManager.playerCharacter.MyVital))
                {
                    TargetVitals.Remove(CharacterManager.playerCharacter.MyVital);
                }
            }
        }

        #endregion // Activate - Deactivate

        protected float GetDuration()
        {
            // The result is the base Duration plus a stat bonus for three named projectiles. For
            // example, a Duration of 3 with a SpinBladeDuration stat of 1.5 gives 4.5. Any other
            // hitmark gets the base Duration only.
            float duration = 0f;

            if (!Mathf.Approximately(DataHitmark.Duration, 0f))
            {
                duration += DataHitmark.Duration;
            }

            switch (HitmarkName)
            {
                case HitmarkNames.SpinBladeProjectile:
                    duration += Owner.statSystem.FindValue(StatNames.SpinBladeDuration);
                    break;

                case HitmarkNames.BladeRiftProjectile:
                    duration += Owner.statSystem.FindValue(StatNames.BladeRiftDuration);
                    break;

                case HitmarkNames.IgnitionBlazeProjectile:
                    duration += Owner.statSystem.FindValue(StatNames.IgnitionBlazeProjectileDuration);
                    break;
            }

            return duration;
        }

        protected float GetInterval(float duration)
        {
            // A fixed Interval on the record wins outright. Otherwise the duration is split evenly
            // across the hits.
            float interval = 0f;

            if (!Mathf.Approximately(DataHitmark.Interval, 0f))
            {
                interval += DataHitmark.Interval;

                return interval;
            }

            if (DataHitmark.HitCount != 0)
            {
                int hitCount = DataHitmark.HitCount;

                if (Level > 1)
                {
                    // The hit count is HitCount plus AddHitCount for each level above 1, capped by
                    // MaxHitCount when that is positive. For example, HitCount 4, AddHitCount 2,
                    // Level 3 and MaxHitCount 6 give 8, capped to 6, so a duration of 3 gives an
                    // interval of 0.5.
                    hitCount += DataHitmark.AddHitCount * (Level - 1);
                }

                if (DataHitmark.MaxHitCount > 0)
                {
                    hitCount = Mathf.Min(hitCount, DataHitmark.MaxHitCount);
                }

                // A hit count that is zero or less leaves the interval at 0 rather than dividing
                // by it.
                if (hitCount > 0)
                {
                    interval += duration / hitCount;
                }
            }

            return interval;
        }

        #region VFX

        /// <summary>
        /// The maximum downward raycast distance used when placing a GroundPoint effect.
        /// </summary>
        private const float DISTANCE_CHECK_TO_GROUND_POINT = 100f;

        /// <summary>
        /// 주인공이 활성화될 때 생성하는 VFX를 출력한다.
        /// </summary>
        protected void SpawnActivateVFX(Vector3 targetPosition)
        {
            // Activation effects get the enhancement, the level and registration, so a
            // zero-duration effect is despawned again on Release.
            if (!string.IsNullOrEmpty(DataHitmark.ActivateVFX))
            {
                var entity = SpawnVFX(DataHitmark.ActivateVFX, DataHitmark.ActivateVFXSpawnPoint, targetPosition);

                if (entity != null)
                {
                    SetEnhanceVFX(entity);
                    SetVFXLevel(entity);
                    RegisterVFX(entity);
                }
            }
        }

        /// <summary>
        /// 주인공이 공격을 할 때 생성하는 VFX를 출력한다.
        /// </summary>
        protected void SpawnAttackVFX(Vector3 targetPosition)
        {
            // Attack effects are handled like activation effects: enhanced, leveled and registered
            // for cleanup on Release.
            if (!string.IsNullOrEmpty(DataHitmark.AttackVFX))
            {
                var entity = SpawnVFX(DataHitmark.AttackVFX, DataHitmark.AttackVFXSpawnPoint, targetPosition);

                if (entity != null)
                {
                    SetEnhanceVFX(entity);
                    SetVFXLevel(entity);
                    RegisterVFX(entity);
                }
            }
        }

        /// <summary>
        /// 주인공이 적을 타격할 때 생성하는 VFX를 출력한다.
        /// </summary>
        protected void SpawnDamageVFX(Vector3 targetPosition)
        {
            // Damage effects skip enhancement, level and registration, so Release never
            // force-despawns them.
            if (!string.IsNullOrEmpty(DataHitmark.DamageVFX))
            {
                SpawnVFX(DataHitmark.DamageVFX, DataHitmark.DamageVFXSpawnPoint, targetPosition);
            }
        }

        /// <summary>
        /// VFX를 생성한다.
        /// </summary>
        protected AutoDespawn SpawnVFX(string vfxName, VFXSpawnPoints FXSpawnPoint, Vector3 targetPosition)
        {
            // 코어 타입을 파악한다.
            CoreTypes coreType = GetOwnerCoreType();
            string name;

            if (coreType == CoreTypes.None)
            {
                name = vfxName;
            }
            else
            {
                // With a core, a variant named after the base name, an underscore and the
                // lowercased core type is tried. When no prefab has that name, the base name is
                // used.
                name = string.Format("{0}_{1}", vfxName, coreType.ToString().ToLower());

                if (!AssetManager.ContainsPrefab(name))
                {
                    name = vfxName;
                }
            }

            if (string.IsNullOrEmpty(name))
            {
                Log.Error("프리펩 이름이 설정되지 않았습니다. VFXName: {0}, CoreType: {1}",
                    vfxName, LogString.ToLogString(coreType));
                return null;
            }

            AutoDespawn vfx = null;
            // Without an Owner, effects spawn facing left (facingRight is false).
            bool facingRight = Owner != null ? Owner.FacingRight : false;

            // Each spawn point picks a different anchor. Any spawn point not listed here, a
            // missing target for TargetParent, or a ground ray that hits nothing leaves the result
            // null.
            switch (FXSpawnPoint)
            {
                case VFXSpawnPoints.AttackerPoint:
                    // Spawned at the entity's current position, not attached to it, so the effect
                    // stays where it appeared.
                    vfx = ResourceManager.SpawnVFX(name, position, facingRight);
                    break;

                case VFXSpawnPoints.AttackerParent:
                    if (transform != null)
                    {
                        // Attached to this transform, so the effect moves with the entity.
                        vfx = ResourceManager.SpawnVFX(name, transform, facingRight);
                    }
                    break;

                case VFXSpawnPoints.Between:
                    {
                        Vector2 diff = position - targetPosition;
                        // The midpoint between the entity and the target. For example, a position
                        // of (0,0) and a target of (4,2) give a diff of (-4,-2), and the effect
                        // spawns at (2,1). Going through Vector2 sets z to 0.
                        targetPosition = (Vector2)position - diff * 0.5f;
                        vfx = ResourceManager.SpawnVFX(name, targetPosition, facingRight);
                    }
                    break;

                case VFXSpawnPoints.TargetPoint:
                case VFXSpawnPoints.HitPoint:
                    vfx = ResourceManager.SpawnVFX(name, targetPosition, facingRight);
                    if (vfx != null && vfx.UseRotate)
                    {
                        // Effects that opt in are turned along the direction from the entity to
                        // the spawn point.
                        var direction = (targetPosition - position).normalized;
                        vfx.Rotate(direction);
                    }
                    break;

                case VFXSpawnPoints.TargetParent:
                    if (TargetVital != null && TargetVital.transform != null)
                    {
                        // Attached to the first target's transform, so the effect follows that
                        // target.
                        vfx = ResourceManager.SpawnVFX(name, TargetVital.transform, facingRight);
                        if (vfx != null && vfx.UseRotate)
                        {
                            var direction = (TargetVital.position - position).normalized;
                            vfx.Rotate(direction);
                        }
                    }
                    break;

                case VFXSpawnPoints.GroundPoint:
                    {
                        // Casts downward from the entity, up to DISTANCE_CHECK_TO_GROUND_POINT,
                        // against the given layer mask, and spawns at the first hit point.
                        var result = Physics2D.Raycast(position, Vector2.down, DISTANCE_CHECK_TO_GROUND_POINT, 256);
                        if (result.collider != null)
                        {
                            targetPosition = result.point;
                            vfx = ResourceManager.SpawnVFX(name, targetPosition, facingRight);
                        }
                    }
                    break;
            }

            return vfx;
        }

        #endregion // VFX

        #region SFX

        /// <summary>
        /// 주인공이 활성화될 때 생성하는 SFX를 출력한다.
        /// </summary>
        protected bool PlayActivateSFX()
        {
            if (string.IsNullOrEmpty(DataHitmark.ActivateSFX))
            {
                return false;
            }

            // 코어가 있다면 코어 SFX를 먼저 재생한다.
            if (SpawnCoreSFX(DataHitmark.ActivateSFX))
            {
                return false;
            }

            // Returns true only when the base clip was played through SpawnSFX. A core clip that
            // played also returns false.
            return SpawnSFX(DataHitmark.ActivateSFX);
        }

        /// <summary>
        /// 주인공이 공격을 시작할 때 생성하는 SFX를 출력한다.
        /// </summary>
        protected bool PlayAttackSFX()
        {
            if (string.IsNullOrEmpty(DataHitmark.AttackSFX))
            {
                return false;
            }

            // 코어가 있다면 코어 SFX를 먼저 재생한다.
            if (SpawnCoreSFX(DataHitmark.AttackSFX))
            {
                return false;
            }

            // Follows the same pattern as PlayActivateSFX: try the core variant first, and fall
            // back to the base clip only when no core clip played.
            return SpawnSFX(DataHitmark.AttackSFX);
        }

        /// <summary>
        /// 주인공이 적을 타격할 때 생성하는 SFX를 출력한다.
        /// </summary>
        protected bool PlayFirstDamageSFX()
        {
            // Plays only on the first hit of a repeated attack, that is, while DamageIndex is
            // still 0.
            if (DamageIndex != 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(DataHitmark.FirstDamageSFX))
            {
                return false;
            }

            return SpawnSFX(DataHitmark.FirstDamageSFX);
        }

        /// <summary>
        /// 주인공이 적을 타격할 때 생성하는 SFX를 출력한다.
        /// </summary>
        protected bool PlayIntervalDamageSFX()
        {
            // Plays only while IntervalDamageIndex is 0, which marks the start of an interval
            // cycle.
            if (IntervalDamageIndex != 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(DataHitmark.IntervalDamageSFX))
            {
                return false;
            }

            return SpawnSFX(DataHitmark.IntervalDamageSFX);
        }

        /// <summary>
        /// 주인공이 적을 타격할 때 생성하는 SFX를 출력한다.
        /// </summary>
        protected bool PlayDamageSFX()
        {
            // While a wait is pending, the damage sound is suppressed. OnAttack starts that wait
            // after each play, so the sound repeats at most once per DamageSFXWaitTime.
            if (m_isWaitForSpawnDamageSFX)
            {
                return false;
            }

            if (string.IsNullOrEmpty(DataHitmark.DamageSFX))
            {
                return false;
            }

            return SpawnSFX(DataHitmark.DamageSFX);
        }

        /// <summary>
        /// SFX를 생성한다.
        /// </summary>
        protected bool SpawnSFX(string sfxName)
        {
            if (!string.IsNullOrEmpty(sfxName))
            {
                // A clip that cannot be loaded is logged as an error and reported as not played.
                var audioClip = ResourceManager.LoadClip(sfxName);
                if (audioClip != null)
                {
                    AudioManager.PlaySFXOneShot(audioClip, position);
                    return true;
                }
                else
                {
                    Log.Error("Failed to spawn {0}`s SFX. {1}", this.GetHierarchyPath(), sfxName.ToSelectString());
                }
            }

            return false;
        }

        protected bool SpawnCoreSFX(string sfxName)
        {
            // 코어가 있다면 코어 SFX를 재생한다.
            var coreType = GetOwnerCoreType();

            // Without a core this returns false at once, and the caller falls back to SpawnSFX.
            if (coreType != CoreTypes.None)
            {
                // The core variant's name is the base name, an underscore and the lowercased core
                // type, matching the naming that SpawnVFX uses.
                var audioClip = ResourceManager.LoadClip(string.Format("{0}_{1}", sfxName, coreType.ToString().ToLower()));

                // 코어 오디오 클립을 찾지 못하면 기본 오디오 클립을 찾는다.
                if (audioClip == null)
                {
                    // When both the core clip and the base clip are missing, this returns false.
                    // The caller then tries the base clip again through SpawnSFX, which logs an
                    // error.
                    audioClip = ResourceManager.LoadClip(sfxName);
                }

                if (audioClip != null)
                {
                    AudioManager.PlaySFXOneShot(audioClip, position);
                    return true;
                }
            }

            return false;
        }

        #endregion // SFX

        #region FX

        protected void SpawnDamageFXWithWeaponAndCore()
        {
            // Reads the weapon and attack method from the shared damage info of the latest hit.
            // Attack methods choose the power or the normal effect, skill methods choose the skill
            // effect, and weapons not listed spawn nothing.
            switch (m_damageInfo.Weapon)
            {
                case WeaponNames.Chainsaw:
                    {
                        if (XAttackComparer.IsAttack(m_damageInfo.AttackMethod))
                        {
                            if (m_damageInfo.IsPowerAttack)
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.ChainsawPowerDamage);
                            }
                            else
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.ChainsawAttackDamage);
                            }
                        }

                        // This check is separate from the attack check above, so a method that
                        // counts as both an attack and a skill would spawn both effects.
                        if (XAttackComparer.IsSkill(m_damageInfo.AttackMethod))
                        {
                            SpawnFXWithWeaponAndCore(CharacterFXTypes.ChainsawSkillDamage);
                        }
                    }
                    break;

                case WeaponNames.Axe:
                    {
                        if (XAttackComparer.IsAttack(m_damageInfo.AttackMethod))
                        {
                            if (m_damageInfo.IsPowerAttack)
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.AxePowerDamage);
                            }
                            else
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.AxeAttackDamage);
                            }
                        }

                        if (XAttackComparer.IsSkill(m_damageInfo.AttackMethod))
                        {
                            SpawnFXWithWeaponAndCore(CharacterFXTypes.AxeSkillDamage);
                        }
                    }
                    break;

                case WeaponNames.Gun:
                    {
                        if (XAttackComparer.IsAttack(m_damageInfo.AttackMethod))
                        {
                            if (m_damageInfo.IsPowerAttack)
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.GunPowerDamage);
                            }
                            else
                            {
                                SpawnFXWithWeaponAndCore(CharacterFXTypes.GunFireDamage);
                            }
                        }

                        if (XAttackComparer.IsSkill(m_damageInfo.AttackMethod))
                        {
                            SpawnFXWithWeaponAndCore(CharacterFXTypes.GunSkillDamage);
                        }
                    }
                    break;
            }
        }

        protected void SpawnFXWithWeaponAndCore(CharacterFXTypes fxType)
        {
            if (Owner != null)
            {
                if (Owner.FXController != null)
                {
                    // Only runs when both an Owner and its FXController exist. Otherwise it
                    // silently does nothing.
                    Owner.FXController.SpawnWeaponCoreFX(fxType);
                }
            }
        }

        #endregion // FX

        #region VFX Setting

        protected void SetVFXLevel(AutoDespawn autoDespawn)
        {
            if (autoDespawn != null)
            {
                // The effect takes this entity's current Level.
                autoDespawn.SetLevel(Level);
            }
        }

        protected void SetEnhanceVFX(AutoDespawn autoDespawn)
        {
            // Every missing piece (Owner, stat system or stat) quietly skips enhancement. The
            // argument must be non-null, which both callers check before calling.
            if (Owner == null)
            {
                return;
            }

            if (Owner.statSystem == null)
            {
                return;
            }

            CharacterStat stat = Owner.statSystem.Find(StatNames.EnhanceSkill);
            if (stat == null)
            {
                return;
            }

            // An EnhanceSkill stat left at its default value leaves the effect unenhanced.
            if (stat.IsDefaultValue)
            {
                return;
            }

            // The stat is rounded to the nearest whole number. For example, 2.6 becomes 3.
            autoDespawn.SetEnhance(Mathf.RoundToInt(stat.Value));
        }

        protected void RegisterVFX(AutoDespawn autoDespawn)
        {
            if (autoDespawn != null)
            {
                // Only effects whose Duration is about zero are tracked, so they can be
                // force-despawned during Release.
                if (Mathf.Approximately(autoDespawn.Duration, 0f))
                {
                    VFXs.Add(autoDespawn);
                }
            }
        }

        protected void ClearRegisteredVFX()
        {
            for (int i = 0; i < VFXs.Count; i++)
            {
                // Every tracked effect is despawned before the list is emptied, so nothing stays
                // registered for the next use.
                VFXs[i].ForceDespawn();
            }

            VFXs.Clear();
        }

        #endregion // VFX Setting

        #region StatusEffect

        /// <summary>
        /// 어택 버프가 변경된 사항을 체크해서 버프 업데이트 
        /// </summary>
        protected void OnApply()
        {
            if (DataHitmark == null)
            {
                return;
            }

            // Without an attack-event velocity, the attack buff is applied directly. With one, the
            // buff is attached to that velocity through SetFVBuff instead.
            if (DataHitmark.AttackEventFV == FVNames.None)
            {
                ApplyAttackBuff();
            }
            else
            {
                ApplyAttackEventFV();
            }
        }

        public void ApplyCommandBuff()
        {
            if (Owner == null)
            {
                return;
            }

            // 명령 버프가 설정되어있지 않다면 명령 버프를 설정할 수 없다.
            if (DataHitmark.CommandBuff == BuffNames.None)
            {
                return;
            }

            // 버프가 적용되어 있지 않다면 새로 추가한다.
            if (!Owner.buffSystem.ContainsKey(DataHitmark.CommandBuff))
            {
                // The command buff is added when missing and leveled up when already present. No
                // buff data is read here, unlike the activate and attack buffs.
                Owner.buffSystem.Add(DataHitmark.CommandBuff);
            }
            // 버프가 적용되어 있다면 레벨을 올린다.
            else
            {
                Owner.buffSystem.LevelUp(DataHitmark.CommandBuff);
            }
        }

        protected void ApplyActivateBuff()
        {
            if (Owner == null)
            {
                return;
            }

            // 활성화 버프가 설정되어있지 않다면 버프를 설정할 수 없다.
            if (DataHitmark.ActivateBuff == BuffNames.None)
            {
                return;
            }

            // The buff data is read only for IsInheritLevel, which decides how an existing buff is
            // upgraded.
            var buffData = JsonDataManager.FindBuffDataClone(DataHitmark.ActivateBuff);

            // 버프가 적용되어 있지 않다면 새로 추가한다.
            if (!Owner.buffSystem.ContainsKey(DataHitmark.ActivateBuff))
            {
                Owner.buffSystem.Add(DataHitmark.ActivateBuff);
            }
            else
            {
                // 버프를 업그레이드한다.
                if (buffData.IsInheritLevel)
                {
                    // An existing inherited-level buff is replaced with 1 and 1 as the last two
                    // arguments. ApplyAttackBuff passes Level as its last argument instead.
                    Owner.buffSystem.Replace(DataHitmark.ActivateBuff, 1, 1);
                }
                else
                {
                    Owner.buffSystem.LevelUp(DataHitmark.ActivateBuff);
                }
            }
        }

        protected void ApplyAttackBuff()
        {
            if (Owner == null)
            {
                return;
            }

            // 공격 버프가 설정되어있지 않다면 버프를 설정할 수 없다.
            if (DataHitmark.AttackBuff == BuffNames.None)
            {
                return;
            }

            var buffData = JsonDataManager.FindBuffDataClone(DataHitmark.AttackBuff);

            // 버프가 적용되어 있지 않다면 새로 추가한다.
            if (!Owner.buffSystem.ContainsKey(DataHitmark.AttackBuff))
            {
                Owner.buffSystem.Add(DataHitmark.AttackBuff);
            }
            else
            {
                // 버프를 업그레이드한다.
                if (buffData.IsInheritLevel)
                {
                    // An existing inherited-level attack buff is replaced using this entity's
                    // Level. A non-inheriting buff gains one level instead.
                    Owner.buffSystem.Replace(DataHitmark.AttackBuff, 1, Level);
                }
                else
                {
                    Owner.buffSystem.LevelUp(DataHitmark.AttackBuff);
                }
            }
        }

        protected void ApplyDamageBuff(Vital targetVital)
        {
            if (targetVital == null)
            {
                return;
            }

            if (targetVital.Owner == null)
            {
                return;
            }

            // 공격 버프가 설정되어있지 않다면 버프를 설정할 수 없다.
            if (DataHitmark.DamageBuff == BuffNames.None)
            {
                return;
            }

            Character targetCharacter = targetVital.Owner;
            // The buff goes on the target's character, not on the Owner.
            BuffData damageBuffData = JsonDataManager.FindBuffDataClone(DataHitmark.DamageBuff);

            // 버프가 적용되어 있지 않다면 새로 추가한다.
            if (DataHitmark.DamageBuff != BuffNames.None)
            {
                if (!targetCharacter.buffSystem.ContainsKey(DataHitmark.DamageBuff))
                {
                    // A new inherited-level buff takes its grade and level from the damage info.
                    // Otherwise it starts at 1 and 1.
                    if (damageBuffData.IsInheritLevel)
                    {
                        targetCharacter.buffSystem.Add(DataHitmark.DamageBuff,
                            m_damageInfo.grade, m_damageInfo.level);
                        LogInfo("피해 버프를 추가합니다. {0}, {1}, {2}, {3}",
                            LogString.ToLogString(HitmarkName), LogString.ToLogString(DataHitmark.DamageBuff),
                            m_damageInfo.grade, m_damageInfo.level);
                    }
                    else
                    {
                        targetCharacter.buffSystem.Add(DataHitmark.DamageBuff, 1, 1);
                        LogInfo("피해 버프를 추가합니다. {0}, {1}",
                            LogString.ToLogString(HitmarkName), LogString.ToLogString(DataHitmark.DamageBuff));
                    }
                }
                else
                {
                    // An existing inherited-level buff is replaced with the damage info's grade
                    // and level. A non-inheriting buff is leveled up by one.
                    if (damageBuffData.IsInheritLevel)
                    {
                        targetCharacter.buffSystem.Replace(DataHitmark.DamageBuff,
                            m_damageInfo.grade, m_damageInfo.level);
                        LogInfo("피해 버프를 대체합니다. {0}, {1}, {2}, {3}",
                            LogString.ToLogString(HitmarkName), LogString.ToLogString(DataHitmark.DamageBuff),
                            m_damageInfo.grade, m_damageInfo.level);
                    }
                    else
                    {
                        targetCharacter.buffSystem.LevelUp(DataHitmark.DamageBuff);
                        LogInfo("피해 버프를 업그레이드합니다. {0}, {1}",
                            LogString.ToLogString(HitmarkName), LogString.ToLogString(DataHitmark.DamageBuff));
                    }
                }
            }
        }

        protected void ApplyAnother()
        {
            // Another is activated only when its own linked core is owned. With no linked core,
            // the check passes.
            if (Another != null)
            {
                if (Another.CheckLinkedCore())
                {
                    Another.Activate();
                }
            }
        }

        protected void ApplyPassive(Vital target)
        {
            if (Owner != null)
            {
                if (Owner.passiveSystem != null)
                {
                    // The target and this attack's method are passed so the passive system can
                    // decide which charge to use.
                    Owner.passiveSystem.UseCharge(target, AttackMethod);
                }
            }
        }

        protected void ApplyTargetStack(Vital targetVital)
        {
            if (DataHitmark.TargetStack == StackNames.None)
            {
                return;
            }

            if (targetVital != null)
            {
                if (targetVital.Owner != null)
                {
                    StackNames stackName = DataHitmark.TargetStack;
                    // The stack is created on the target with this entity's Owner as its source
                    // when missing. The count is then increased on every hit, so the first hit
                    // both creates the stack and adds one.
                    if (!targetVital.Owner.stackSystem.ContainsKey(stackName))
                    {
                        targetVital.Owner.stackSystem.Add(stackName, Owner);
                    }

                    targetVital.Owner.stackSystem.AddStackCount(stackName);
                }
            }
        }

        protected void ReleaseBuff()
        {
            if (DataHitmark == null)
            {
                return;
            }

            // Only removes a buff that the record names under ReleaseBuff. When it is None,
            // Release leaves all buffs in place.
            if (DataHitmark.ReleaseBuff != BuffNames.None)
            {
                Owner.buffSystem.Remove(DataHitmark.ReleaseBuff);
            }
        }

        #endregion // StatusEffect

        public virtual bool CheckAttackable()
        {
            // The base check only requires a hitmark to be set. Overrides can add their own
            // conditions.
            if (HitmarkName == HitmarkNames.None)
            {
                return false;
            }

            return true;
        }

        public bool CheckTargetInArea()
        {
            if (AttackableArea != null)
            {
                // Both conditions must pass: a target inside the area, and that target within the
                // attackable angle.
                if (AttackableArea.CheckTargetInArea())
                {
                    return AttackableArea.CheckAttackableAngle();
                }
            }
            else
            {
                LogWarning("AttackEntity::CheckTargetInArea(). Failed to Check Target. AttackEntity`s AttackableArea is null. hitmark: {0}, path: {1}",
                    LogString.ToLogString(HitmarkName), this.GetHierarchyPath());
            }

            return false;
        }

        protected bool TryBlind(Character targetCharacter)
        {
            if (Owner == null)
            {
                return false;
            }

            // An attacker never blinds itself, so self-damage attacks skip the blind roll.
            if (Owner == targetCharacter)
            {
                return false;
            }

            var statBlind = Owner.statSystem.Find(StatNames.Blind);
            if (statBlind == null)
            {
                return false;
            }

            if (statBlind.IsDefaultValue)
            {
                return false;
            }

            // Random.value is in the range 0 to 1, so the stat acts as a miss chance. A value of
            // 0.25 misses about a quarter of the time, and a value of 1 or more always misses.
            return UnityEngine.Random.value <= statBlind.Value;
        }

        /// <summary>
        /// 대상에게 공격을 시도한다.
        /// </summary>
        protected bool TryAttackToTarget(Vital targetVital, float chargeValue)
        {
            // 타겟에 대한 정보가 없는 경우
            if (targetVital == null)
            {
                return false;
            }

            // 히트 타겟에 등록한다.
            AddTarget(targetVital);

            // 계산에 필요한 공격 정보를 설정한다.
            m_damageInfo.SetTarget(targetVital);
            // Damage is computed before any defensive check, so blind and evasion can override the
            // result and dodge can force it to 1. The target is registered even when the hit later
            // fails.
            m_damageInfo.SetDamageIndex(DamageIndex);
            m_damageInfo.SetChargeValue(chargeValue);
            m_damageInfo.CalculateResultDamage();

            // 실명 체크
            if (TryBlind(targetVital.Owner))
            {
                // A miss shows a floating text on the target and zeroes the stored result. No
                // buffs, sounds or velocities follow.
                string blindText = StringGetter.GetStateName("Miss");
                targetVital.Owner.SpawnFloatyStateText(blindText);
                m_damageInfo.resultDamageValue = 0;

                return false;
            }

            // 회피한 경우 회피 추가 연출을 실행한다.
            if (targetVital.TryDodge())
            {
                // A dodge sets the damage to 1 but does not stop the hit, so the later evasion,
                // defence, reflect and damage checks still run on that reduced value.
                m_damageInfo.resultDamageValue = 1;
            }

            // 회피했으면 피해를 입히지않습니다.
            if (targetVital.TryEvasion())
            {
                m_damageInfo.resultDamageValue = 0;
                return false;
            }

            // 방어했으면 피해를 입히지않습니다.
            if (targetVital.TryDefence(m_damageInfo))
            {
                // A successful defence hands the damage info to the target's defence handling, and
                // no damage is dealt.
                targetVital.DoDefence(m_damageInfo);
                return false;
            }

            // 반사했다면, 반사 행동을 개시합니다.
            if (targetVital.TryReflect(m_damageInfo))
            {
                // A reflect does not end the attack. Damage to the target can still follow below.
                targetVital.DoReflect(m_damageInfo);
            }

            if (targetVital.TryDamage())
            {
                // Returns true only here, after the damage has been applied and the on-hit effects
                // have run.
                targetVital.DoDamage(m_damageInfo);
                OnAttack(targetVital);

                LogInfo("TryAttackToTarget. {0}, Damage: {1}", LogString.ToLogString(HitmarkName), m_damageInfo.resultDamageValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 공격이 성공한 경우 호출된다.
        /// </summary>
        protected virtual void OnAttack(Vital targetVital)
        {
            // 위력, 공격 버프 적용
            if (!targetVital.CheckDied())
            {
                // Buffs, stacks and the damage velocity are applied only to a target that survived
                // the hit. Passive, effects, sounds and the stop velocity run either way.
                ApplyDamageBuff(targetVital);
                ApplyTargetStack(targetVital);

                ApplyDamageFV(targetVital);
            }

            // 패시브 적용
            ApplyPassive(targetVital);

            if (targetVital.Owner != null)
            {
                SpawnDamageVFX(targetVital.position);
            }

            PlayFirstDamageSFX();
            PlayIntervalDamageSFX();

            // 데미지 오디오 재생 후 대기시간 초기화
            if (PlayDamageSFX())
            {
                // The wait starts only after a damage sound has actually played. This throttles
                // later hits until DamageSFXWaitTime has passed.
                WaitForSpawnDamageSFX(DataHitmark.DamageSFXWaitTime);
            }

            SpawnDamageFXWithWeaponAndCore();

            // 타격시 속도 정보를 정지
            ApplyStopFVOnAttack(targetVital);

            // 커스텀 위치로 겹치기 이동(서큘러블레이드 업그레이드)
            if (DataHitmark.UseCustomPos)
            {
                // The target's character is moved onto this entity's position. This step needs
                // targetVital.Owner to be non-null.
                targetVital.Owner.position = this.position;
            }
        }

        /// <summary>
        /// 마나 소모량을 반환한다.
        /// </summary>
        public int GetManaCost()
        {
            if (DataHitmark != null)
            {
                float reduceRate = 0f;

                // The reduction rate comes from the stat that matches the attack category and is
                // clamped to 0 or more. Methods not listed pay the full cost.
                switch (DataHitmark.AttackMethod)
                {
                    case AttackMethods.SubWeaponAttack:
                    case AttackMethods.ProjectileSubWeapon:
                        {
                            if (Owner.statSystem.ContainsKey(StatNames.SubWeaponManaConsumption))
                            {
                                reduceRate = Owner.statSystem.FindValue(StatNames.SubWeaponManaConsumption);
                                reduceRate = Mathf.Max(reduceRate, 0f);

                                LogInfo("보조무기 에너지 비율 소모량 감소: {0}", reduceRate);
                            }
                        }
                        break;

                    case AttackMethods.ChargeAttack:
                    case AttackMethods.ProjectileCharge:
                        {
                            if (Owner.statSystem.ContainsKey(StatNames.ChargeManaConsumption))
                            {
                                reduceRate = Owner.statSystem.FindValue(StatNames.ChargeManaConsumption);
                                reduceRate = Mathf.Max(reduceRate, 0f);

                                LogInfo("차지공격 에너지 비율 소모량 감소: {0}", reduceRate);
                            }
                        }
                        break;

                    case AttackMethods.SkillAttack:
                    case AttackMethods.ProjectileSkill:
                        {
                            if (Owner.statSystem.ContainsKey(StatNames.SkillManaConsumption))
                            {
                                reduceRate = Owner.statSystem.FindValue(StatNames.SkillManaConsumption);
                                reduceRate = Mathf.Max(reduceRate, 0f);

                                LogInfo("스킬공격 에너지 비율 소모량 감소: {0}", reduceRate);
                            }
                        }
                        break;
                }
                // The cost is ManaCost times one minus the rate, rounded with Mathf.RoundToInt.
                // For example, 30 at a rate of 0.2 gives 24, and 12.5 rounds to 12 because halves
                // round to even.
                return Mathf.RoundToInt(DataHitmark.ManaCost * (1f - reduceRate));
            }

            return 0;
        }

        public int GetCommandManaCost()
        {
            if (DataHitmark != null)
            {
                // The command cost is read straight from the record, with no stat-based reduction.
                return DataHitmark.CommandManaCost;
            }

            return 0;
        }

        public bool TryManaCost()
        {
            int cost = GetManaCost();
            // Needs an Owner with a vital. The cost is recomputed from current stats on every
            // call.
            return Owner.MyVital.mana.TryUse(cost);
        }

        public bool TryCommandManaCost()
        {
            int cost = GetCommandManaCost();
            return Owner.MyVital.mana.TryUse(cost);
        }

        public bool TryManaCostWithFloatyText()
        {
            int cost = GetManaCost();
            // Same as TryManaCost, but the mana component is also asked to show floating text.
            return Owner.MyVital.mana.TryUseWithFloatyText(cost);
        }

        public void UseManaCost()
        {
            if (TryManaCost())
            {
                // Mana is spent only when TryManaCost reports success. The cost is computed again
                // from the same stats.
                int cost = GetManaCost();
                Owner.MyVital.mana.Use(cost);
            }
        }

        public void UseCommandManaCost()
        {
            if (TryCommandManaCost())
            {
                int cost = GetCommandManaCost();
                // Follows the same pattern as UseManaCost but with the unreduced command cost.
                Owner.MyVital.mana.Use(cost);
            }
        }

        #region ForceVelocity

        public void ApplyCommandFV()
        {
            // Logs before the check, so a None command velocity is still logged.
            LogInfo("공격 독립체의 명령시 강제이동을 적용합니다. {0}, {1}", LogString.ToLogString(HitmarkName), LogString.ToLogString(DataHitmark.CommandFV));

            if (DataHitmark.CommandFV != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                // The Owner is both the source and the receiver of this velocity.
                fvInfo.SetUp(DataHitmark.CommandFV, Owner, Owner, Projectile);
                Owner.SetForceVelocity(fvInfo);
            }
        }

        public void ApplyAnimationStartFV()
        {
            if (DataHitmark.AnimationStartFV != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                fvInfo.SetUp(DataHitmark.AnimationStartFV, Owner, Owner, Projectile);
                Owner.SetForceVelocity(fvInfo);
            }
        }

        private void ApplyAttackEventFV()
        {
            if (DataHitmark.AttackEventFV != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                fvInfo.SetUp(DataHitmark.AttackEventFV, Owner, Owner, Projectile);
                // The attack buff is attached to the velocity so it goes with the movement instead
                // of being applied separately by OnApply.
                fvInfo.SetFVBuff(DataHitmark.AttackBuff);

                Owner.SetForceVelocity(fvInfo);
            }
        }

        private void ApplyActivateFV()
        {
            if (DataHitmark.ActivateFV != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                fvInfo.SetUp(DataHitmark.ActivateFV, Owner, Owner, Projectile);
                // The activate velocity also carries the attack buff, not the activate buff.
                fvInfo.SetFVBuff(DataHitmark.AttackBuff);

                Owner.SetForceVelocity(fvInfo);
            }
        }

        private void ApplyDamageFV(Vital targetVital)
        {
            if (DataHitmark.DamageFV == FVNames.None)
            {
                return;
            }

            if (targetVital == null)
            {
                return;
            }

            if (targetVital.Owner == null)
            {
                return;
            }

            // A target in the ForceVelocityDamage blocked state is not pushed.
            if (targetVital.Owner.IsBlockedState(BuffState.ForceVelocityDamage))
            {
                return;
            }

            if (DataHitmark.DamageFV != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                // The Owner is the source and the target's character receives the velocity. The
                // damage buff is attached to it.
                fvInfo.SetUp(DataHitmark.DamageFV, Owner, targetVital.Owner, Projectile);
                fvInfo.SetFVBuff(DataHitmark.DamageBuff);

                targetVital.Owner.SetForceVelocity(fvInfo);
            }
        }

        private void ApplyStopFVOnAttack(Vital targetVital)
        {
            if (DataHitmark.StopFVOnAttack != FVNames.None)
            {
                FVInfo fvInfo = new FVInfo();
                // The velocity goes on the Owner, and the StopFV animator trigger is fired after
                // it is set.
                fvInfo.SetUp(DataHitmark.StopFVOnAttack, Owner, targetVital.Owner);

                Owner.SetForceVelocity(fvInfo);
                Owner.characterAnimator.UpdateAnimatorTriggerParameter("StopFV");
            }
        }

        public void ReleaseAnimationStartFV()
        {
            if (DataHitmark.AnimationStartFV != FVNames.None)
            {
                // The velocity is cleared by its integer key, converted from the enum the same way
                // it was keyed when applied.
                int fvKey = BitConvert.Enum32ToInt(DataHitmark.AnimationStartFV);

                if (Owner != null)
                {
                    Owner.ResetForceVelocity(fvKey);
                }
            }
        }

        public void ReleaseAttackEventFV()
        {
            if (DataHitmark.AttackEventFV != FVNames.None)
            {
                // Only called from outside, or by overrides: Release does not reset the
                // attack-event velocity.
                int fvKey = BitConvert.Enum32ToInt(DataHitmark.AttackEventFV);

                if (Owner != null)
                {
                    Owner.ResetForceVelocity(fvKey);
                }
            }
        }

        public void ReleaseActivateFV()
        {
            if (DataHitmark.ActivateFV != FVNames.None)
            {
                // Called by Release to undo the velocity that Activate set.
                int fvKey = BitConvert.Enum32ToInt(DataHitmark.ActivateFV);

                if (Owner != null)
                {
                    Owner.ResetForceVelocity(fvKey);
                }
            }
        }

        #endregion // ForceVelocity

        #region Log

        private void LogInfo(string format, params object[] args)
        {
            // Every log message from this class goes under the Attack category.
            AssetManager.LogInfo(LogInfoTypes.Attack, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Attack, format, args);
        }

        #endregion // Log
    }
}
