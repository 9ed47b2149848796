/*
 * Runs the area-of-effect part of an attack: it sizes a box or circle from the hitmark data, finds
 * the Vitals inside it, and damages each one through the base attack logic. Activate picks one of
 * three hit types. Single detects and applies once. Continuous repeats detection and damage on a
 * timed interval coroutine. Collision turns on a trigger collider and applies once per physics
 * step to Vitals gathered by trigger events. Two lists are shared by all modes: detected Vitals
 * and Vitals already hit, so each target is hit at most once until the hit list is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix
{
    public class AttackAreaEntity : AttackEntity
    {
        //------------------------------------------------------------------------------------------------
        // 멤버 변수 (Field) 

        [SerializeField] private BoxCollider2D colliderBox;
        /// <summary>
        /// Both colliders may be present, and the enable and trigger helpers act on whichever ones
        /// exist, regardless of the area type.
        /// </summary>
        [SerializeField] private CircleCollider2D colliderCircle;

        /// <summary>
        /// Box size and radius after scaling by the area extension coefficient, recomputed on each
        /// detection pass.
        /// </summary>
        private Vector2 m_boxSize;
        /// <summary>
        /// Copied from the loaded collider's offset and added to the attack position, so the
        /// physics query matches where the collider sits.
        /// </summary>
        private Vector3 m_offset;
        private float m_radius;

        /// <summary>
        /// Each handle is non-null only while its coroutine runs, and the Start and Stop helpers
        /// use that to detect a run in progress.
        /// </summary>
        private Coroutine m_continuousCoroutine;
        private Coroutine m_collisionCoroutine;
        private Coroutine m_delayExecuteCoroutine;

        /// <summary>
        /// Filled by area queries or trigger enters, with duplicates skipped. Apply walks this
        /// list.
        /// </summary>
        private List<Vital> detectedTargetVitals = new List<Vital>();
        /// <summary>
        /// Vitals already damaged in the current pass or activation. Apply skips them until the
        /// list is cleared.
        /// </summary>
        private List<Vital> attackedTargetVitals = new List<Vital>();

        //------------------------------------------------------------------------------------------------
        // 컴포넌트 등록 (Subscribe)

        protected override void OnInit()
        {
            base.OnInit();

            // Falls back to colliders on the same object when none were assigned in the inspector.
            if (colliderBox == null)
            {
                colliderBox = GetComponent<BoxCollider2D>();
            }
            if (colliderCircle == null)
            {
                colliderCircle = GetComponent<CircleCollider2D>();
            }

            SetColliderTrigger(true);
            // Colliders start as disabled triggers, so no trigger events arrive until collision
            // mode turns them on.
            SetColliderEnabled(false);
        }

        protected override void OnDisabled()
        {
            // Stops all three coroutines so none keeps applying damage while the object is
            // inactive.
            base.OnDisabled();

            // 지연 실행을 중단합니다.
            StopDelayExecute();

            // 충돌 시전을 중단합니다.
            StopCollisionApply();

            // 연속 시전을 중단합니다.
            StopContinuousApply();

            // 콜라이더를 비활성화합니다.
            SetColliderEnabled(false);
        }

        //------------------------------------------------------------------------------------------------
        // 초기화 (Initialize)

        public override void Initialize()
        {
            base.Initialize();

            // Without hitmark data there is no shape to build, so layer and collider setup are
            // skipped entirely.
            if (ReferenceEquals(m_hitmarkData, null))
            {
                return;
            }

            // Owner's layer is used first and the projectile's only when there is no owner. If
            // neither exists, the layer is left unchanged.
            RefreshGameObjectLayer();

            LoadCollider();

            SetColliderSize();
            SetColliderTrigger(true);
            SetColliderEnabled(false);
        }

        // 게임오브젝트의 Layer를 갱신합니다.
        private void RefreshGameObjectLayer()
        {
            // 게임오브젝트의 Layer를 <공격자>의 Layer로 설정합니다.
            if (Owner != null)
            {
                // Matching the owner's layer is what the physics layer matrix uses to decide which
                // trigger contacts can happen.
                gameObject.layer = Owner.gameObject.layer;
            }
            // 게임오브젝트의 Layer를 <투사체>의 Layer로 설정합니다.
            else if (Projectile != null)
            {
                gameObject.layer = Projectile.gameObject.layer;
            }
        }

        // 공격 영역의 콜라이더를 로드합니다.
        private void LoadCollider()
        {
            // Area types other than Box and Circle load no collider, so m_offset keeps its earlier
            // value.
            if (m_hitmarkData.AreaType == HitmarkAreaTypes.Box)
            {
                LoadBoxCollider();
            }
            else if (m_hitmarkData.AreaType == HitmarkAreaTypes.Circle)
            {
                LoadCircleCollider();
            }
        }

        // 공격 영역의 BoxCollider를 로드합니다.
        private void LoadBoxCollider()
        {
            // An existing component is reused and a new one is added only when missing, so
            // repeated Initialize calls do not stack colliders.
            colliderBox = GetComponent<BoxCollider2D>();
            if (colliderBox == null)
            {
                colliderBox = gameObject.AddComponent<BoxCollider2D>();
            }

            m_offset = colliderBox.offset;
        }

        // 공격 영역의 CircleCollider를 로드합니다.
        private void LoadCircleCollider()
        {
            colliderCircle = GetComponent<CircleCollider2D>();
            if (colliderCircle == null)
            {
                colliderCircle = gameObject.AddComponent<CircleCollider2D>();
            }

            m_offset = colliderCircle.offset;
        }

        // 콜라이더의 크기를 설정합니다.
        private void SetColliderSize()
        {
            if (m_hitmarkData.AreaType == HitmarkAreaTypes.Box)
            {
                if (colliderBox != null)
                {
                    // Unscaled size from data. Area extension applies only to the area queries in
                    // DetectVitalsInArea, not to the collider itself.
                    colliderBox.size = new Vector2(m_hitmarkData.BoxWidth, m_hitmarkData.BoxHeight);
                }
            }
            else if (m_hitmarkData.AreaType == HitmarkAreaTypes.Circle)
            {
                if (colliderCircle != null)
                {
                    colliderCircle.radius = m_hitmarkData.CircleRadius;
                }
            }
        }

        //------------------------------------------------------------------------------------------------
        // 활성화 (Active)

        // 콜라이더를 활성화/비활성화합니다.
        protected void SetColliderEnabled(bool enabled)
        {
            if (colliderBox != null)
            {
                colliderBox.enabled = enabled;
            }

            if (colliderCircle != null)
            {
                colliderCircle.enabled = enabled;
            }
        }

        // 콜라이더의 Trigger 설정을 적용합니다.
        protected void SetColliderTrigger(bool isTrigger)
        {
            if (colliderBox != null)
            {
                colliderBox.isTrigger = isTrigger;
            }

            if (colliderCircle != null)
            {
                colliderCircle.isTrigger = isTrigger;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Both the manager lookup and the layer mask test must pass. Only these contacts enter
            // the detected list, which collision mode then damages.
            var vital = VitalManager.Instance.Find(collision, DamageLayer);
            if (vital != null)
            {
                // 충돌한 페이로드의 공격대상 레이어가 현재 콜라이더의 레이어 마스크에 포함되는지 확인합니다.
                if (GameLayer.Mask.IsInMask(vital.gameObject.layer, (int)DamageLayer))
                {
                    AddVitalInArea(vital);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            // Exit does not remove anything from the detected list, so a Vital stays listed after
            // it leaves the area.
            var vital = collision.GetComponent<Vital>();
            if (vital == null)
            {
                return;
            }
        }

        // 공격 영역을 활성화합니다.
        public override void Activate()
        {
            base.Activate();

            // Hit types not listed here do nothing beyond base.Activate.
            switch (m_hitmarkData.HitType)
            {
                case AttackHitTypes.Single:
                {
                    // Single hit: one query, one damage pass, then the detected list is emptied
                    // before deactivating. The attacked list stays as is until Release.
                    DetectVitalsInArea();
                    Apply();
                    ClearVitalInArea();
                    Deactivate();
                    break;
                }

                // 전체 duration 동안 인터벌마다 공격
                case AttackHitTypes.Continuous:
                {
                    // Duration is passed on. A zero duration is rejected in StartContinuousApply
                    // with an error, and the coroutine does not start.
                    var duration = GetDuration();
                    StartContinuousApply(duration);
                    break;
                }

                // 콜라이더가 살아있는 시간 동안 물리 프레임마다 반복공격
                case AttackHitTypes.Collision:
                {
                    // 시전시 VFX를 생성합니다.
                    SpawnAttackVFX(position);
                    // 시전시 SFX를 재생합니다.
                    PlayAttackSFX();

                    // Sets the trigger collider to the data's size before it is enabled, so
                    // trigger contacts use the current dimensions.
                    SetColliderSize();

                    var duration = GetDuration();
                    StartCollisionApply(duration);
                    break;
                }
            }
        }

        // 대상들을 공격합니다.
        public override bool Apply()
        {
            // 아직 타격하지 않은 대상들에게 공격합니다.
            for (int i = 0; i < detectedTargetVitals.Count; i++)
            {
                // Only a successful attack marks the target as hit, so a failed attempt can be
                // retried on a later Apply call.
                var targetVital = detectedTargetVitals[i];
                if (!ContainsAttackedVital(targetVital))
                {
                    if (TryAttackToTarget(targetVital, ChargeRate))
                    {
                        // The damage index and the per-interval damage index both advance once per
                        // target actually hit.
                        AddDamageIndex();
                        AddIntervalDamageIndex();
                        AddAttackedVital(targetVital);
                    }
                }
            }

            // 공격자 자신에게 대미지를 적용합니다.
            if (m_hitmarkData.IsDamageSelf)
            {
                // Self-damage bypasses the attacked list, so it happens on every Apply call, once
                // per interval in continuous mode and once per physics step in collision mode.
                TryAttackToTarget(Owner.MyVital, ChargeRate);
            }

            OnApply();

            // 임팩트 VFX를 생성합니다.
            SpawnAttackVFX(position);
            // 임팩트 SFX를 재생합니다.
            PlayAttackSFX();
            // Always reports success, whether or not any target was hit.
            return true;
        }

        public override bool Execute()
        {
            // The detected list is not cleared here. It keeps accumulating until Release or a mode
            // that clears it.
            DetectVitalsInArea();
            return Apply();
        }

        //------------------------------------------------------------------------------------------------
        // 정지 (Release)

        public override void Release()
        {
            base.Release();

            // Clearing both lists means the next activation can hit the same targets again.
            StopContinuousApply();
            StopCollisionApply();

            ClearVitalInArea();
            ClearAttackedVital();


            if (!ReferenceEquals(m_hitmarkData, null))
            {
                // Only collision mode enables the collider, so only that mode needs it turned off
                // here.
                if (m_hitmarkData.HitType == AttackHitTypes.Collision)
                {
                    SetColliderEnabled(false);
                }
            }
        }

        //------------------------------------------------------------------------------------------------
        // 대상 감지 (Detect)

        // 공격 범위 내에 있는 대상들을 탐지합니다.
        private void DetectVitalsInArea()
        {
            Vital[] detectedVitals = null;

            // Example: BoxWidth 2, BoxHeight 1 and a coefficient of 1.5 give a query box of 3 by
            // 1.5. A circle with radius 2 becomes 3.
            float attackRangeCoef = GetAreaExtension();

            // 사용되는 공격 범위의 모양에 따라 범위 내 대상들을 찾습니다.
            if (m_hitmarkData.AreaType == HitmarkAreaTypes.Box)
            {
                // AttackRangeCoef는 클수록 공격 범위가 커집니다.
                m_boxSize = new Vector2(m_hitmarkData.BoxWidth, m_hitmarkData.BoxHeight) * attackRangeCoef;
                // The shape is centred at position plus the collider offset and filtered to
                // DamageLayer.
                detectedVitals = VitalManager.Instance.FindInArea(position + m_offset, m_boxSize, DamageLayer);
            }
            else if (m_hitmarkData.AreaType == HitmarkAreaTypes.Circle)
            {
                // AttackRangeCoef는 클수록 공격 범위가 커집니다.
                m_radius = m_hitmarkData.CircleRadius * attackRangeCoef;
                detectedVitals = VitalManager.Instance.FindInArea(position + m_offset, m_radius, DamageLayer);
            }

            // 탐지된 대상들이 없으면 리턴합니다.
            if (ReferenceEquals(detectedVitals, null))
            {
                // The query found nothing or the area type is neither shape, so the lists are left
                // as they were.
                return;
            }

            // 리스트에 탐지된 대상들을 등록합니다.
            var length = detectedVitals.Length;
            for (int i = 0; i < length; i++)
            {
                var target = detectedVitals[i];
                // Contains keeps the list free of duplicates across repeated detection passes, at
                // a cost that grows with list length.
                if (!detectedTargetVitals.Contains(target))
                {
                    detectedTargetVitals.Add(target);
                }
            }
        }

        // 공격 범위 내 탐지된 대상들을 추가합니다.
        private void AddVitalInArea(Vital vital)
        {
            if (!detectedTargetVitals.Contains(vital))
            {
                detectedTargetVitals.Add(vital);
            }
        }

        // 공격 범위 내 탐지된 대상들 목록을 비웁니다.
        private void ClearVitalInArea()
        {
            detectedTargetVitals.Clear();
        }

        // 공격자가 공격했던 대상인지 반환합니다.
        private bool ContainsAttackedVital(Vital vital)
        {
            return attackedTargetVitals.Contains(vital);
        }

        // 공격자가 공격했던 대상을 추가합니다.
        private void AddAttackedVital(Vital vital)
        {
            if (!attackedTargetVitals.Contains(vital))
            {
                attackedTargetVitals.Add(vital);
            }
        }

        // 공격자가 공격했던 대상들의 목록올 비웁니다.
        private void ClearAttackedVital()
        {
            attackedTargetVitals.Clear();
        }

        // 공격 범위 확장 계수를 반환합니다.
        private float GetAreaExtension()
        {
            // Without an owner there is no stat system, so the area keeps its base size.
            if (Owner == null)
            {
                return 1f;
            }

            // Checks run in order (attack, skill, dash) and the first match picks the stat. Any
            // other method returns 1.
            if (XAttackComparer.IsAttack(this.AttackMethod))
            {
                return Owner.statSystem.FindValue(StatNames.AttackAreaExtension);
            }
            else if (XAttackComparer.IsSkill(this.AttackMethod))
            {
                return Owner.statSystem.FindValue(StatNames.SkillAreaExtension);
            }
            else if (XAttackComparer.IsDash(this.AttackMethod))
            {
                return Owner.statSystem.FindValue(StatNames.DashAreaExtension);
            }

            return 1f;
        }

        //------------------------------------------------------------------------------------------------
        // 공격 시전 로직 (Apply)

        #region Apply

        // 시전 시간 (duration), 인터벌 (interval) 간격으로 공격합니다.
        private void StartContinuousApply(float duration)
        {
            // Zero would end the loop immediately. Negative values pass this check and make the
            // loop run until it is stopped.
            if (Mathf.Approximately(0, duration))
            {
                Log.Error("Failed to start hitmark continuous apply. duration is zero. {0}", LogString.ToLogString(HitmarkName));
                return;
            }


            // One continuous run at a time. A second Activate while running logs an error and
            // keeps the first run.
            if (!ReferenceEquals(m_continuousCoroutine, null))
            {
                Log.Error("Failed to start hitmark continuous apply. m_continuousCoroutine is not null. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            // 공격 간격 시간을 계산합니다.
            float attackInterval = GetInterval(duration);
            // StartCoroutine runs the body up to its first yield before returning, and that first
            // yield is a frame wait, so the handle is assigned before the loop's null check runs.
            m_continuousCoroutine = StartCoroutine(ProcessContinuousApply(duration, attackInterval));
        }

        // 연속적으로 공격하고 있다면, 중단합니다.
        private void StopContinuousApply()
        {
            if (!ReferenceEquals(m_continuousCoroutine, null))
            {
                // Clearing the handle matters: the Start guard and the coroutine's own checks both
                // treat null as not running.
                StopCoroutine(m_continuousCoroutine);
                m_continuousCoroutine = null;
            }
        }

        protected IEnumerator ProcessContinuousApply(float duration, float intervalTime)
        {
            var waitFrame = new WaitForEndOfFrame();
            // Both wait objects are created once and reused on every iteration.
            var waitInterval = new WaitForSeconds(intervalTime);
            yield return waitFrame;

            float elapsedTime = 0.0f;
            while (true)
            {
                // [ Stop ]
                if (ReferenceEquals(m_continuousCoroutine, null))
                {
                    Deactivate();
                    m_continuousCoroutine = null;
                    yield break;
                }

                // [ Loop ]
                if ((duration > 0f) && (duration <= elapsedTime))
                {
                    Deactivate();
                    m_continuousCoroutine = null;
                    yield break;
                }

                // Reset at the top of each pass, so the interval index counts only this pass's
                // hits.
                ResetIntervalDamageIndex();         // 한 Interval당 1회만 타격하기 위해 IntervalDamageIndex 리셋

                DetectVitalsInArea();               // 사거리 안에 들어온 대상들을 찾습니다.
                // One frame passes between the query and the damage pass.
                yield return waitFrame;

                Apply();                            // 대상들에게 공격합니다.

                ClearVitalInArea();                 // 사거리 안에 들어온 대상들을 비웁니다.
                // Clearing the attacked list here lets the same targets be hit again on the next
                // interval.
                ClearAttackedVital();               // 이전 공격을 했던 대상을 비웁니다.

                yield return waitInterval;


                // [ Loop ]
                if (duration > 0f)
                {
                    // Elapsed time advances by the nominal interval, not real time, so the hit
                    // count depends only on duration and interval.
                    if (duration > elapsedTime)
                    {
                        elapsedTime += intervalTime;
                    }
                    else
                    {
                        Deactivate();
                        m_continuousCoroutine = null;
                        yield break;
                    }
                }
            }
        }

        // 콜라이더에게 충돌하는 대상들을 공격합니다.
        private void StartCollisionApply(float duration)
        {
            // Zero duration is rejected. Unlike continuous mode, there is no check for a run
            // already in progress.
            if (Mathf.Approximately(0, duration))
            {
                Log.Error("Failed to start hitmark collision apply. duration is zero. {0}", LogString.ToLogString(HitmarkName));
                return;
            }

            m_collisionCoroutine = StartCoroutine(ProcessCollisionApply(duration));
        }

        // 충돌로 인해 공격 중이라면, 중단합니다.
        private void StopCollisionApply()
        {
            if (!ReferenceEquals(m_collisionCoroutine, null))
            {
                StopCoroutine(m_collisionCoroutine);
                m_collisionCoroutine = null;
            }
        }

        protected IEnumerator ProcessCollisionApply(float duration)
        {
            var waitFixedUpdate = new WaitForFixedUpdate();
            float elapsedTime = 0f;
            // The collider is disabled for one physics step before being enabled, so it is enabled
            // on a fresh physics step.
            SetColliderEnabled(false);
            yield return waitFixedUpdate;

            SetColliderEnabled(true);
            // OnApply fires once when the collider goes live. Apply calls it again on every step.
            OnApply();

            while (duration > elapsedTime)
            {
                yield return waitFixedUpdate;
                // Damages whatever the trigger events have added. The attacked list is not cleared
                // in this loop, so each Vital is hit at most once per run.
                Apply();

                // Example: duration 0.1 and fixedDeltaTime 0.02 give about five Apply calls. Float
                // rounding can change the count by one.
                elapsedTime += Time.fixedDeltaTime;
            }

            Deactivate();
            m_collisionCoroutine = null;

            yield break;
        }

        #endregion // Apply

        //------------------------------------------------------------------------------------------------
        // 지연 실행 로직

        #region DelayExecute

        // delayTime 후에 Execute()를 실행합니다.
        public void StartDelayExecute(float delayTime)
        {
            // A zero delay runs Execute synchronously and starts no coroutine.
            if (Mathf.Approximately(delayTime, 0f))
            {
                Execute();
            }
            else
            {
                // While a delay is pending, later calls are ignored. The first delay is kept, not
                // restarted.
                if (ReferenceEquals(m_delayExecuteCoroutine, null))
                {
                    m_delayExecuteCoroutine = StartCoroutine(ProcessDelayExecute(delayTime));
                }
            }
        }

        // 지연 실행 중이라면, 중단합니다.
        protected void StopDelayExecute()
        {
            if (!ReferenceEquals(m_delayExecuteCoroutine, null))
            {
                StopCoroutine(m_delayExecuteCoroutine);
                m_delayExecuteCoroutine = null;
            }
        }

        private IEnumerator ProcessDelayExecute(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            Execute();

            // Clearing the handle after Execute allows a new delayed execute to be scheduled.
            m_delayExecuteCoroutine = null;
        }

        #endregion // DelayExecute

    }
}
