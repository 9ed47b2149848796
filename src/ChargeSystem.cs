/*
 * Tracks a player's charge attack: it loads start, minimum and maximum thresholds from the weapon
 * data or from a hitmark, then takes in rising charge values and decides each step whether the
 * charge keeps building, is cancelled or fires. TryCharge and TryChargeStart report whether
 * charging may begin. ExecuteCharge pays mana, advances Charge and calls CompleteCharge once the
 * thresholds and the mana allow it. Completion plays the charge attack animation and adds or
 * levels up the charge buff. The m_isChargeCompleted latch then blocks further charging until
 * ResetChargeComplete or ExecuteChargeUp clears it.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class ChargeSystem : XBehaviour
    {
        /// <summary>
        /// Must be assigned before Initialize, TryCharge or the buff step run, since those use it
        /// without a null check.
        /// </summary>
        public PlayerCharacter Owner;

        /// <summary>
        /// Set once a hitmark has supplied the thresholds, so later Initialize calls return at once
        /// instead of overwriting them with weapon values.
        /// </summary>
        private bool m_isChanged = false;

        // 차지 진행여부를 확인합니다.
        private bool m_isCharged;
        /// <summary>
        /// One-shot latches so the minimum color and the maximum text and color fire once per
        /// charge; only ExecuteChargeUp clears them.
        /// </summary>
        private bool m_isMinCharged;
        private bool m_isMaxCharged;
        // 차지 완료상태인지 확인합니다.
        private bool m_isChargeCompleted;
        /// <summary>
        /// The last value given to Charge; each call replaces it rather than adding to it, and
        /// ResetChargeValue sets it back to zero.
        /// </summary>
        private float m_chargeValue;

        // 시작값
        private float m_startValue;
        // 최소값
        private float m_minValue;
        // 최대값
        private float m_maxValue;
        // 추가 최대값
        private float m_additionalMaxValue;

        // 충전시 자동으로 다음단계로 넘어갑니다.
        private bool m_autoCharged;
        // 차지 최대치시 액터 텍스트 출력여부(여의봉 인벤토리 버튼 다운 텍스트)
        private bool m_chargeMaxFloatyText;

        // 최대 차지시 버프
        private BuffNames m_chargedBuff;


        // ★ 차지 시스템 초기화
        public void Initialize()
        {
            if (m_isChanged)
            {
                return;
            }

            // Without an attack system nothing is loaded and the thresholds keep their current
            // values (zero on a fresh component).
            if (Owner.attackSystem == null)
            {
                return;
            }

            // A weapon with no charge hitmark uses its own thresholds; otherwise the hitmark's
            // values are loaded.
            if (Owner.attackSystem.DataWeapon.ChargeAttack == HitmarkNames.None)
            {
                m_startValue = Owner.attackSystem.DataWeapon.StartCharge;
                m_minValue = Owner.attackSystem.DataWeapon.MinCharge;
                m_maxValue = Owner.attackSystem.DataWeapon.MaxCharge;
                m_autoCharged = Owner.attackSystem.DataWeapon.AutoCharged;
                m_chargeMaxFloatyText = Owner.attackSystem.DataWeapon.ChargeMaxFloatyText;
            }
            else
            {
                ChangeChargeHitmark(Owner.attackSystem.DataWeapon.ChargeAttack);
            }

            // Runs on both paths, so the weapon's buff replaces the None that ChangeChargeHitmark
            // sets.
            m_chargedBuff = Owner.attackSystem.DataWeapon.ChargeMaxBuff;
        }

        public void ChangeChargeHitmark(HitmarkNames hitmarkName)
        {
            HitmarkData hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
            // If the lookup finds nothing, no field changes and m_isChanged stays false.
            if (hitmarkData != null)
            {
                m_startValue = hitmarkData.StartCharge;
                m_minValue = hitmarkData.MinCharge;
                m_maxValue = hitmarkData.MaxCharge;
                m_autoCharged = hitmarkData.AutoCharged;
                m_chargeMaxFloatyText = hitmarkData.ChargeMaxFloatyText;
                m_chargedBuff = BuffNames.None;
                m_isChanged = true;
            }
        }

        /// <summary>
        /// Added to m_maxValue in CheckChargeMaxValue: a max of 2 with 0.5 added means the charge
        /// must reach 2.5.
        /// </summary>
        public void SetAdditionalMaxValue(float chargeDuration)
        {
            m_additionalMaxValue = chargeDuration;
        }

        // 차지 기능 진짜 실행
        public bool ExecuteCharge(float chargeValue)
        {
            // 명령창 실행 가능 여부 체크(마나 체크 포함)
            if (!m_isCharged && !TryUseCommandMana())
            {
                // Only the first step of a charge checks command mana; if it fails, the charge is
                // cancelled before anything is stored.
                ResetChargeValue();
                PlayResetChargeAnimation();
                return false;
            }

            // 만일 차지시 많은 마나를 소비한다면?
            if (CheckUseMana())
            {
                // 차지마다 매번 마나를 차감할 수 있는지 확인
                if (TryUseMana())
                {
                    // Threshold checks here read the value stored by the previous call, not the
                    // new one. With min 1, max 3, auto on and no mana cost, the inputs 0.5, 1.5,
                    // 3.2 only charge, and the next call fires because 3.2 is stored.
                    if (CheckChargeMaxValue())
                    {
                        if (CheckAutoCharged())
                        {
                            // 자동 충전상태
                            CompleteCharge();
                            ResetChargeValue();
                            StartRendererMaterialColor(ColorNames.BlendCharged);
                            return true;
                        }

                        // At maximum without auto charge the value keeps updating until the caller
                        // releases through ExecuteChargeUp.
                        Charge(chargeValue);
                    }
                    else
                    {
                        Charge(chargeValue);
                    }
                }
                else
                {
                    // Once per-step mana runs out, the charge fires if it has reached the minimum;
                    // otherwise it is cancelled.
                    if (CheckChargeMinValue())
                    {
                        CompleteCharge();
                        // 매직볼을 발사하는 최소 사용 차지값
                        ResetChargeValue();
                        return true;
                    }
                    ResetChargeValue();
                    PlayResetChargeAnimation();
                }
            }
            else if (CheckChargeMinValue())
            {
                if (CheckAutoCharged())
                {
                    // 자동 충전상태
                    CompleteCharge();
                    ResetChargeValue();
                    StartRendererMaterialColor(ColorNames.BlendCharged);
                    return true;
                }

                Charge(chargeValue);
            }
            else
            {
                Charge(chargeValue);
            }

            // True is returned only on the paths that call CompleteCharge; false means still
            // charging or cancelled.
            return false;
        }

        // 차지 최대량을 소비/시전합니다.
        public void ExecuteChargeUp()
        {
            // Fires before the latch is cleared, so a charge that has already completed does not
            // fire again here; the resets then let a new charge start.
            CompleteCharge();
            PlayResetChargeAnimation();
            ResetChargeValue();
            ResetChargeComplete();
            ResetChargeMin();
            ResetChargeMax();
        }

        /// <summary>
        /// 차지값 초기화
        /// </summary>
        public void ResetChargeValue()
        {
            // Leaves the completion and the min and max latches set.
            m_isCharged = false;
            m_chargeValue = 0;
        }

        protected void ResetChargeMin()
        {
            m_isMinCharged = false;
        }

        protected void ResetChargeMax()
        {
            m_isMaxCharged = false;
        }

        public void ResetChargeComplete()
        {
            m_isChargeCompleted = false;
        }

        public void PlayResetChargeAnimation()
        {
            Owner.characterAnimator.AnimationResetCharge();
        }

        public bool TryCharge()
        {
            if (Owner.IsBlockedState(BuffState.ChargeAttack))
            {
                return false;
            }

            if (Owner.IsDied || Owner.IsDespawned)
            {
                // 사망
                return false;
            }

            // Stays blocked until ResetChargeComplete or ExecuteChargeUp runs.
            if (m_isChargeCompleted)
            {
                // 이미 충전이 완료된 상태
                return false;
            }

            // The animator must also accept the charge state.
            if (!Owner.characterAnimator.TryCharge())
            {
                return false;
            }

            return true;
        }

        public bool TryChargeStart(float chargeValue)
        {
            // Approximately treats values within float tolerance of zero as zero.
            if (Mathf.Approximately(chargeValue, 0.0f))
            {
                return false;
            }

            // 차지 시작 값 체크
            if (m_startValue > chargeValue)
            {
                return false;
            }

            // With a start of 0.2, an input of 0.1 is rejected and 0.2 is accepted.
            return true;
        }

        protected bool CheckUseMana()
        {
            if (Owner.attackSystem != null)
            {
                AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Charge);
                if (attackEntity != null)
                {
                    return attackEntity.GetManaCost() > 0;
                }
            }
            return false;
        }

        protected bool TryUseMana()
        {
            if (Owner.attackSystem != null)
            {
                AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Charge);
                if (attackEntity != null)
                {
                    return attackEntity.TryManaCost();
                }
            }
            return false;
        }

        /// <summary>
        /// Three outcomes: no attack system fails the check, no charge entity passes it, otherwise
        /// the entity decides.
        /// </summary>
        protected bool TryUseCommandMana()
        {
            if (Owner.attackSystem != null)
            {
                AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Charge);
                if (attackEntity != null)
                {
                    return attackEntity.TryCommandManaCost();
                }
                return true;
            }
            return false;
        }

        protected void UseCommandMana()
        {
            if (Owner.attackSystem != null)
            {
                AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Charge);
                if (attackEntity != null)
                {
                    attackEntity.UseCommandManaCost();
                }
            }
        }

        protected bool CheckAutoCharged()
        {
            // Auto firing needs both the maximum reached and the auto flag.
            return CheckChargeMaxValue() && m_autoCharged;
        }

        public bool CheckChargeStartValue()
        {
            return m_startValue <= m_chargeValue;
        }

        public bool CheckChargeMinValue()
        {
            return m_minValue <= m_chargeValue;
        }

        protected bool CheckChargeMaxValue()
        {
            // For example, a max of 3 with 0.5 added is reached at 3.5.
            float maxValue = m_maxValue + m_additionalMaxValue;
            return m_chargeValue >= maxValue;
        }

        public bool CheckCharged()
        {
            return m_isCharged;
        }

        public void Charge(float chargeValue)
        {
            // m_isCharged is cleared only by ResetChargeValue, so the command cost is paid once
            // per charge.
            if (!m_isCharged)
            {
                // 맥스 코스트 소비
                UseCommandMana();
            }
            if (!m_isMinCharged)
            {
                // Compares the value stored earlier, before the new one is written below.
                if (CheckChargeMinValue())
                {
                    StartRendererMaterialColor(ColorNames.BlendCharge);
                    m_isMinCharged = true;
                }
            }

            m_chargeValue = chargeValue;
            m_isCharged = true;

            if (Owner.characterAnimator != null)
            {
                Owner.characterAnimator.AnimationCharge();
            }

            if (Owner.attackSystem != null)
            {
                Owner.attackSystem.DoCharge(chargeValue);
            }

            // Unlike the minimum check, this uses the value just stored.
            if (CheckChargeMaxValue())
            {
                if (!m_isMaxCharged)
                {
                    SpawnChargeMaxFloatyText();
                    StartRendererMaterialColor(ColorNames.BlendCharged);
                    m_isMaxCharged = true;
                }
            }
        }

        protected void CompleteCharge()
        {
            // Guards against firing the attack and the buff twice in one charge.
            if (!m_isChargeCompleted)
            {
                ChargeAttack();
                ChargeBuff();
                m_isChargeCompleted = true;
            }
        }

        protected void ChargeAttack()
        {
            if (Owner != null)
            {
                if (Owner.characterAnimator != null)
                {
                    Owner.characterAnimator.AnimationChargeAttack();
                }
            }
        }

        protected void ChargeBuff()
        {
            if (m_chargedBuff == BuffNames.None)
            {
                return;
            }

            // The first completion adds the buff and later ones level it up, so repeated charges
            // stack levels.
            if (!Owner.buffSystem.ContainsKey(m_chargedBuff))
            {
                // 버프를 최초로 강화할 경우
                Owner.buffSystem.Add(m_chargedBuff);
                return;
            }

            // 버프를 보유하고 있는 경우
            Owner.buffSystem.LevelUp(m_chargedBuff);
        }

        protected void StartCharge()
        {
        }

        protected void PlayChargeAnimation()
        {
            if (Owner != null)
            {
                if (Owner.characterAnimator != null)
                {
                    Owner.characterAnimator.AnimationCharge();
                }
            }
        }

        protected void SpawnChargeMaxFloatyText()
        {
            // The text appears only when it is enabled and the charge is not auto.
            if (m_chargeMaxFloatyText && !m_autoCharged)
            {
                Owner.SpawnFloatyStateTextWithKey("ChargeMax");
            }
        }

        protected void StartRendererMaterialColor(ColorNames colorName)
        {
            if (Owner != null)
            {
                if (Owner.characterRenderer != null)
                {
                    Owner.characterRenderer.StartMaterialColor(colorName);
                }
            }
        }
    }
}
