/*
 * Forwards each player attack request to the WeaponEntity found among the children in OnInit. Each
 * forwarder does nothing, or returns false, when no weapon was found. The cooldown checks add a
 * floating cooldown warning on top of the base check. ApplyData refreshes the attack and dash
 * order limits from the weapon data and then resets the owner's attack order.
 */
using UnityEngine;

namespace ObmeRix
{
    public class PlayerCharacterAttackSystem : AttackSystem
    {
        protected override void OnInit()
        {
            base.OnInit();

            WeaponEntity = GetComponentInChildren<WeaponEntity>();
        }

        public void ApplyData()
        {
            RefreshMaxAttackOrder();

            // The maximum dash order is the last index of DashAttack. For example, three dash
            // attacks give 2, and an empty array gives -1.
            SetMaxDashOrder(DataWeapon.DashAttack.Length - 1);

            // 각각의 공격 또한 초기화한다.
            Owner.ResetAttackOrder();
        }

        #region Check Cooldown
        /// <summary>
        /// 스킬 쿨다운을 확인합니다.
        /// </summary>
        public override bool CheckSkillCooldown()
        {
            // The warning appears exactly when the base check returns true, and that result is
            // returned unchanged to the caller.
            if (base.CheckSkillCooldown())
            {
                Owner.SpawnFloatyWarningText(WarningTypes.Cooldown);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 무기 쿨다운을 확인합니다.
        /// </summary>
        public override bool CheckSubWeaponCooldown()
        {
            // Uses the same pattern as the skill check, for the sub weapon's cooldown.
            if (base.CheckSubWeaponCooldown())
            {
                Owner.SpawnFloatyWarningText(WarningTypes.Cooldown);
                return true;
            }

            return false;
        }
        #endregion

        #region DoAttack
        public override void DoAirAttack(int index)
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.WeaponAirAttack(index);
            }
        }

        public override void DoChargeAttack()
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.DoChargeAttack(m_chargeValue);
            }
        }

        /// <summary>
        /// 최대 차지 공격을 시도합니다.
        /// </summary>
        public override void DoChargeMaxAttack()
        {
            if (WeaponEntity != null)
            {
                float attackRate = WeaponEntity.GetChargeMaxAttackRate(m_chargeValue);

                // A rate of 1 or more fires DoChargeMaxAttack. Below that, for example at 0.7,
                // DoChargeMinAttack runs with the current m_chargeValue.
                if (attackRate >= 1f)
                {
                    WeaponEntity.DoChargeMaxAttack();
                }
                else
                {
                    WeaponEntity.DoChargeMinAttack(m_chargeValue);
                }
            }
        }

        public override void StopChargeAttack()
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.StopChargeAttack();
            }
        }

        /// <summary>
        /// 스킬 공격을 시도합니다.
        /// </summary>
        /// <param name="order"></param>
        public override bool StartSkillAttack(int order)
        {
            // Short-circuit evaluation means a missing weapon returns false without calling
            // StartSkillAttack.
            return WeaponEntity != null && WeaponEntity.StartSkillAttack(order);
        }

        /// <summary>
        /// 스킬 공격을 중단합니다.
        /// </summary>
        public override void StopSkillAttack()
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.StopSkillAttack();
            }
        }

        /// <summary>
        /// 스킬 공격을 중단합니다.
        /// </summary>
        public override void StopSkillAttack(int order)
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.StopSkillAttack(order);
            }
        }

        /// <summary>
        /// 스킬 공격을 중단합니다.
        /// </summary>
        public override void StopSkillAttackAll()
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.StopSkillAttackAll();
            }
        }

        public override void SubweaponFire()
        {
            if (WeaponEntity != null)
            {
                WeaponEntity.DoSubWeaponFire();
            }
        }
        #endregion
    }
}
