/*
 * Keeps a character's mana on top of VitalItem: it checks and spends costs adjusted by the owner's
 * stats, recovers mana, and keeps the progress bar and the mana-changed global event in step.
 * Spending runs Use, then TryFreeUse (a random chance to skip the cost), then CalculateUseMana (a
 * flat addition, then a percentage scale), and finally clamps into [0, maxValue]. TryUse runs the
 * same cost calculation but only reports whether the cost is affordable. TryUseWithFloatyText adds
 * a warning text when the cost is refused.
 */
using UnityEngine;

namespace ObmeRix
{
    public class Mana : VitalItem
    {
        private const string VFXName = "fx_recovery_mana";

        /// <summary>
        /// The resetCurrent argument is ignored and false is passed to the base. The event is sent
        /// only when a maximum is set, so a pool with a zero maximum stays silent.
        /// </summary>
        public override void ResetValue(bool resetCurrent = false)
        {
            base.ResetValue(false);

            if (maxValue != 0)
            {
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED);
            }
        }

        /// <summary>
        /// Nothing is spent here. Example: a cost of 10 with fixed +2 and a rate of 0.25 needs 9,
        /// so Current 8 gives false unless the infinite-mana option is on.
        /// </summary>
        public virtual bool TryUse(int useMana)
        {
            if (useMana == 0)
            {
                return true;
            }

            int additionalMana = CalculateUseMana(useMana);

            if (Current >= additionalMana)
            {
                return true;
            }

            if (GameOption.UseManaInfinity)
            {
                return true;
            }

            return false;
        }

        public bool TryUseWithFloatyText(int useMana)
        {
            if (!TryUse(useMana))
            {
                if (owner != null)
                {
                    owner.SpawnFloatyWarningText(WarningTypes.ManaCost);
                }
                return false;
            }
            return true;
        }

        #region Use
        /// <summary>
        /// The return value reports whether mana ran out, not whether the spend happened. A
        /// free-use roll or a zero cost returns false and leaves Current and the event untouched.
        /// The free-use roll is drawn even for a zero cost.
        /// </summary>
        public virtual bool Use(int useMana)
        {
            if (TryFreeUse())
            {
                return false;
            }

            if (useMana == 0)
            {
                return false;
            }

            var costMana = CalculateUseMana(useMana);

            // Example: Current 5 with a cost of 8 stores 0, not -3.
            var value = Mathf.Clamp(Current - costMana, 0, maxValue);
            LogInfo("에너지를 사용합니다. {0} - {1} → {2}", Current, costMana, StringGetter.ToErrorString(value));

            Current = value;
            DecreaseProgressBar(Current);

            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED);
            return Current <= 0;
        }

        /// <summary>
        /// Random.value lies in [0,1], so a ManaFreeRate of 0.3 skips the cost on about 30% of
        /// calls. A missing stat, a stat at its default value or a missing owner always pays.
        /// </summary>
        private bool TryFreeUse()
        {
            // 에너지를 소모하지 않는 확률 추가
            if (owner != null)
            {
                var manaFreeRate = owner.statSystem.Find(StatNames.ManaFreeRate);
                if (manaFreeRate != null)
                {
                    if (!manaFreeRate.IsDefaultValue)
                    {
                        if (Random.value < manaFreeRate.Value)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The flat stat is added before the rate is applied, and the order matters: base 10, fixed
        /// +2 and rate 0.25 give (10+2)*0.75 = 9, while scaling first would give 9.5. A rate above
        /// 1 goes negative and is floored to 0.
        /// </summary>
        private int CalculateUseMana(int _useMana)
        {
            // 에너지 소모 증가, 감소 반영하여 계산.
            if (owner != null)
            {
                var manaConsumption = owner.statSystem.Find(StatNames.ManaConsumption);
                var manaFixedConsumption = owner.statSystem.Find(StatNames.ManaFixedConsumption);

                float additionalUseMana = _useMana;

                if (manaFixedConsumption != null)
                {
                    if (!manaFixedConsumption.IsDefaultValue)
                    {
                        additionalUseMana += manaFixedConsumption.Value;
                        LogInfo("에너지 추가 고정 소모량 : {0}", manaFixedConsumption.Value);
                    }
                }

                if (manaConsumption != null)
                {
                    if (!manaConsumption.IsDefaultValue)
                    {
                        additionalUseMana *= (1f - manaConsumption.Value);
                        LogInfo("에너지 추가 비율 소모량 : {0}", manaConsumption.Value);
                    }
                }

                additionalUseMana = Mathf.Max(additionalUseMana, 0f);
                // RoundToInt rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
                return Mathf.RoundToInt(additionalUseMana);
            }

            return _useMana;
        }
        #endregion // Use

        #region Recovery
        public bool TryRecovery()
        {
            return Current < Max;
        }

        public virtual void Recovery(int value)
        {
            // The bar receives the old and new values before Current is overwritten. A negative
            // value drains mana but stops at 0.
            var result = Mathf.Clamp(Current + value, 0, maxValue);
            IncreaseProgressBar(Current, result);

            LogInfo("에너지를 회복합니다. {0} + {1} → {2}", Current, value, StringGetter.ToSelectString(result));

            Current = result;
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED);
        }

        /// <summary>
        /// The effect is mirrored to the owner's facing, so owner is expected to be set.
        /// </summary>
        public void SpawnRecoveryVFX()
        {
            bool flipX = owner.FacingRight;
            ResourceManager.SpawnVFX(VFXName, transform, flipX);
        }

        public void SpawnFloatyText(int value)
        {
            if (owner != null)
            {
                XFloatyTextManager.Instance.SpawnDamage(value, UI.XFloatyText.FontTypes.Mana, owner.HUDPoint);
            }
            else
            {
                XFloatyTextManager.Instance.SpawnDamage(value, UI.XFloatyText.FontTypes.Mana, transform);
            }
        }
        #endregion // Recovery

        /// <summary>
        /// With applyCurrent, ResetValue also sends the change event when the new maximum is
        /// non-zero. The bar then shows the updated values.
        /// </summary>
        public virtual void SetMaxValue(int value, bool applyCurrent = false)
        {
            maxValue = value;

            if (applyCurrent)
            {
                ResetValue();
            }

            if (ProgressBar != null)
            {
                ProgressBar.SetValueText(Current, Max);
                ProgressBar.SetFillAmount(Rate);
            }
        }
    }
}
