/*
 * Applies a hitmark's effect to one chosen target Vital. Depending on AttackMethod, the effect
 * heals health, recharges a barrier, restores mana or deals damage. Activate picks the target with
 * GetTargetWithDamageIndex. A Single hit applies once, after DelayTime when that is positive. A
 * Continuous hit starts a per-target coroutine that repeats the effect at intervals. Running loops
 * are kept in coroutines keyed by the target's SID, so a target gets at most one loop, and
 * Deactivate stops and clears them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    public class AttackTargetEntity : AttackEntity
    {
        private List<ContinuousCoroutine> coroutines = new List<ContinuousCoroutine>();

        public override void Deactivate()
        {
            base.Deactivate();

            StopContinuousApply();
        }

        /// <summary>
        /// 공격을 활성화합니다.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            switch (m_hitmarkData.HitType)
            {
                case AttackHitTypes.Single:
                    // The target is picked before the delay starts, so a delayed Single hit lands
                    // on the Vital chosen at activation.
                    Vital targetVital = GetTargetWithDamageIndex();
                    if (m_hitmarkData.DelayTime > 0f)
                    {
                        CoroutineNextTimer(m_hitmarkData.DelayTime, () =>
                        {
                            Apply(targetVital);
                        });
                    }
                    else
                    {
                        Apply(targetVital);
                    }

                    break;

                case AttackHitTypes.Continuous:
                    StartContinuousApply(GetDuration());
                    break;

                default:
                    Log.Error("타겟 공격 독립체를 활성화하지 못했습니다. [HitType] 이 제대로 설정되어있지 않습니다. {0}, {1}.",
                        LogString.ToLogString(HitmarkName), m_hitmarkData.HitType);
                    break;
            }
        }

        /// <summary>
        /// The parameterless overload does nothing and returns true. The effect is applied by
        /// Apply(Vital).
        /// </summary>
        public override bool Apply()
        {
            return true;
        }

        public void Apply(Vital targetVital)
        {
            // The heal, recharge and mana branches skip TryAttackToTarget and the damage indices.
            // Only the default damage branch advances both indices, and only when the attack
            // lands. In every branch, OnApply, the VFX and the SFX still run afterwards.
            switch (AttackMethod)
            {
                case AttackMethods.Heal:
                case AttackMethods.ProjectileHeal:
					HealHealth(targetVital);
                    break;

                case AttackMethods.ReCharge:
					RechargeBarrier(targetVital);
                    break;

				case AttackMethods.RecoveryMana:
				case AttackMethods.ProjectileRecoveryMana:
					RecoveryMana(targetVital);
					break;

				default:
                    if (TryAttackToTarget(targetVital, ChargeRate))
                    {
                        AddDamageIndex();
                        AddIntervalDamageIndex();
                    }
                    break;
            }

            OnApply();

            SpawnAttackVFX(Vector3.zero);

            PlayAttackSFX();
        }


        #region Attack Method
        private void HealHealth(Vital targetVital)
        {
            // With IsDamageSelf set, the owner's own Vital receives defaultDamageValue and
            // targetVital is ignored, even when it is null.
            if (m_hitmarkData.IsDamageSelf)
            {
                Owner.MyVital.HealHealth(m_damageInfo.defaultDamageValue);
                return;
            }

            if (targetVital != null)
            {
                targetVital.HealHealth(m_damageInfo.defaultDamageValue);
                return;
            }

            Log.Error("체력을 회복할 수 없습니다. 타겟이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
        }

		/// <summary>
		/// Follows the same self-or-target rule as HealHealth, applied to the barrier.
		/// </summary>
		private void RechargeBarrier(Vital targetVital)
		{
			if (m_hitmarkData.IsDamageSelf)
			{
				Owner.MyVital.ReChargeBarrier(m_damageInfo.defaultDamageValue);
				return;
			}

			if (targetVital != null)
			{
				targetVital.ReChargeBarrier(m_damageInfo.defaultDamageValue);
				return;
			}

			Log.Error("체력을 회복할 수 없습니다. 타겟이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
		}

		/// <summary>
		/// Follows the same self-or-target rule as HealHealth, applied to mana.
		/// </summary>
		private void RecoveryMana(Vital targetVital)
		{
			if (m_hitmarkData.IsDamageSelf)
			{
				Owner.MyVital.RecoveryMana(m_damageInfo.defaultDamageValue);
				return;
			}

			if (targetVital != null)
			{
				targetVital.RecoveryMana(m_damageInfo.defaultDamageValue);
				return;
			}

			Log.Error("체력을 회복할 수 없습니다. 타겟이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
		}
        #endregion

        #region Continuous Attack
        private void StartContinuousApply(float duration)
        {
            // A zero duration is ignored without a log. A negative duration goes on to the endless
            // loop in ProcessContinuousApply.
            if (Mathf.Approximately(0f, duration))
            {
                return;
            }

            Vital targetVital = GetTargetWithDamageIndex();
            if (targetVital != null)
            {
                // If a loop already exists for this target's SID, an error is logged and no second
                // loop is started.
                if (ContainsContinuousCoroutine(targetVital) == false)
                {
                    Coroutine continuousCoroutine = StartCoroutine(ProcessContinuousApply(duration, targetVital));
                    AddContinuousCoroutine(targetVital.SID, continuousCoroutine);
                }
                else
                {
                    Log.Error("Attack Area Entity:: StartContinuousApply(). failed to 'apply'. m_continuousCoroutine is not null. {0}", LogString.ToLogString(HitmarkName));
                }
            }
            else
            {
                Log.Error("타겟 공격을 할 수 없습니다. 타겟이 설정되지 않았습니다. {0}", LogString.ToLogString(HitmarkName));
            }
        }

        // 독립체 스폰 홀딩을 종료합니다.
        private void StopContinuousApply()
        {
            // Stopped coroutines never reach RemoveContinuousCoroutine, so the Clear is what drops
            // their entries.
            for (int i = 0; i < coroutines.Count; i++)
            {
                StopCoroutine(coroutines[i].coroutine);
            }

            coroutines.Clear();
        }

        protected System.Collections.IEnumerator ProcessContinuousApply(float duration, Vital targetVital)
        {
            // Trace with duration 2 and interval 0.5: after the initial wait, the effect applies
            // at elapsed 0, 0.5, 1 and 1.5. At 2 the loop breaks, which makes four applications in
            // total.
            float intervalTime = GetInterval(duration);
            float elapsedTime = 0f;

            // 최초 데미지 딜레이 확인.
            if (m_hitmarkData.DelayTime > 0f)
            {
                yield return new WaitForSeconds(m_hitmarkData.DelayTime);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }

            WaitForSeconds intervalWait = new WaitForSeconds(intervalTime);

            // 독립체 시간을 지속
            if (duration < 0)
            {
                while (true)
                {

                    ResetIntervalDamageIndex();
                    Apply(targetVital);
                    yield return intervalWait;
                }
            }

            while (true)
            {
                if (duration <= elapsedTime)
                {
                    break;
                }

                ResetIntervalDamageIndex();
                Apply(targetVital);
                yield return intervalWait;

                // 시간을 간격 시간 만큼 흘림.
                elapsedTime += intervalTime;
            }

            // Removing the entry after a timed loop lets the same target receive a new continuous
            // hit later.
            RemoveContinuousCoroutine(targetVital.SID);
        }

        private bool ContainsContinuousCoroutine(Vital targetVital)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                if (coroutines[i].SID == targetVital.SID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Entries are appended to the list, and lookups by SID scan it linearly.
        /// </summary>
        private void AddContinuousCoroutine(SID sid, Coroutine coroutine)
        {
            ContinuousCoroutine continuousCoroutine = new ContinuousCoroutine();
            continuousCoroutine.SID = sid;
            continuousCoroutine.coroutine = coroutine;

            coroutines.Add(continuousCoroutine);
        }

        private void RemoveContinuousCoroutine(SID sid)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                if (coroutines[i].SID == sid)
                {
                    coroutines.RemoveAt(i);
                    return;
                }
            }
        }
        #endregion
    }
}
