/*
 * Tracks a player's skill state: charge thresholds and flags loaded from hitmark data, a lock
 * flag, and a timed window after a skill starts during which it cannot be cancelled. Callers check
 * with TrySkill or TrySkillCharge first. They then call Skill, or SkillCharge followed by
 * ChargeSkill, whose completion callback OnChargeSkill resets the charge state and unlocks.
 * Animation, mana and attack work is delegated to the owner's animator, renderer and attack
 * system.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    public class SkillSystem : XBehaviour {
        public PlayerCharacter Owner;

        bool useCancel = false;
        bool isWaitCancel = false;
        float cancelDelayTime = 0f;

        /// <summary>
        /// Everywhere below, the effective maximum charge is maxValue plus additionalMaxValue.
        /// </summary>
        bool useCharged = false;
        bool isCharged = false;
        bool isChargeSkill = false;
        bool isLocked = false;
        float minValue = 0f;
        float maxValue = 0f;
        float additionalMaxValue = 0f;
        float chargeValue = 0f;
        bool autoCharged = false;
        bool chargeMaxFloatyText = false;

        public void OnSpawn() {
        }

        /// <summary>
        /// Missing data leaves the earlier values in place, and additionalMaxValue is never reset
        /// here.
        /// </summary>
        public void SetUp(HitmarkNames hitmarkName) {
            HitmarkData hitmarkData = JsonDataManager.FindHitmarkDataClone(hitmarkName);
            if (hitmarkData != null) {
                minValue = hitmarkData.MinCharge;
                maxValue = hitmarkData.MaxCharge;
                autoCharged = hitmarkData.AutoCharged;
                chargeMaxFloatyText = hitmarkData.ChargeMaxFloatyText;

                useCancel = hitmarkData.UseCancel;
                cancelDelayTime = hitmarkData.CancelDelayTime;

                // Any non-zero maximum enables charging, including a negative one.
                useCharged = Mathf.Abs(maxValue) > 0f;
            }
        }

        public void SetAdditionalMaxCharge(float maxCharge) {
            additionalMaxValue = maxCharge;
        }

        public bool CheckLocked() {
            return isLocked;
        }

        public bool CheckUseCharge() {
            return useCharged;
        }

        /// <summary>
        /// The comparison is inclusive: with a max of 1 and an additional 0.5, a charge of 1.5
        /// counts as max.
        /// </summary>
        public bool CheckChargeMaxValue(float chargeValue) {
            return (maxValue + additionalMaxValue) <= chargeValue;
        }

        public bool CheckCharged() {
            return isCharged;
        }

        public bool CheckChargeCompleted() {
            return isChargeSkill;
        }

        public bool CheckAutoCharged(float chargeValue) {
            // Requires strictly more than the maximum, so with the same 1.5 limit a charge of
            // exactly 1.5 returns false; AutoCharged must also be set.
            return ((maxValue + additionalMaxValue) < chargeValue) && autoCharged;
        }

        public bool TrySkillChargeValue(float chargeValue) {
            return minValue <= chargeValue;
        }

        /// <summary>
        /// Runs the same checks in the same order as TrySkill: blocked state, animator readiness,
        /// cooldown, then mana.
        /// </summary>
        public bool TrySkillCharge() {
            if (Owner.IsBlockedState(BuffState.Skill)) {
                return false;
            }

            if (Owner.PlayerAnimator.TrySkill() == false) {
                return false;
            }

            if (Owner.attackSystem.CheckSkillCooldown()) {
                return false;
            }

            if (TryUseMana() == false) {
                return false;
            }
            return true;
        }

        public bool TrySkill() {
            if (Owner.IsBlockedState(BuffState.Skill)) {
                return false;
            }

            if (Owner.PlayerAnimator.TrySkill() == false) {
                return false;
            }

            if (Owner.attackSystem.CheckSkillCooldown()) {
                return false;
            }

            if (TryUseMana() == false) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cancel is allowed only when the skill supports it, the wait after Skill has passed and
        /// the skill animation is still playing.
        /// </summary>
        public bool TryCancelSkill() {
            if (useCancel && isWaitCancel == false) {
                if (Owner.characterAnimator.CheckPlayingAnimation(PlayingAnimationStates.Skill)) {
                    return true;
                }
            }
            return false;
        }

        public bool TryUseMana() {
            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill);
            if (attackEntity != null) {
                return attackEntity.TryManaCostWithFloatyText();
            }
            // With no skill attack entity there is nothing to pay, so the attempt is allowed.
            return true;
        }

        public void UseMana() {
            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill);
            if (attackEntity != null) {
                attackEntity.UseManaCost();
            }
        }

        public void ResetSkillCharge() {
            isCharged = false;
            chargeValue = 0f;
        }

        public void ResetChargeSkill() {
            isChargeSkill = false;
        }

        public void CancelSkillCharge() {
            Owner.characterAnimator.UpdateAnimatorParameter("IsSkillCharge", false);
        }

        public void StopSkillAttackAll() {
            Owner.attackSystem.StopSkillAttackAll();
        }

        public void Lock() {
            isLocked = true;
        }

        public void Unlock() {
            isLocked = false;
        }

        /// <summary>
        /// The stored charge is clamped to the effective maximum; for example, 2.0 against a 1.5
        /// limit stores 1.5.
        /// </summary>
        public void SkillCharge(float chargeValue) {
            isCharged = true;
            this.chargeValue = Mathf.Min(chargeValue, maxValue + additionalMaxValue);

            Owner.characterAnimator.AnimationSkillCharge();
            Owner.characterAnimator.UpdateAnimatorParameter("IsSkillCharge", true);
            Owner.PlayerRenderer.AttackReadyRenderer();
        }

        public void ChargeSkill() {
            // The flag blocks a second start until OnChargeSkill clears it.
            if (isChargeSkill == false) {
                if (Owner.characterAnimator.TryChargeSkill()) {
                    Owner.characterAnimator.AnimationChargeSkill();
                    Owner.characterAnimator.RemovePlayingAnimation(PlayingAnimationStates.SkillCharge);
                    // Passes the clamped chargeValue along with OnChargeSkill as the completion
                    // callback.
                    Owner.characterAnimator.StartChargeSkill(chargeValue, OnChargeSkill);
                    Owner.ResetAttackOrder();
                    isChargeSkill = true;
                }
            }
        }

        /// <summary>
        /// Clears both charge flags and the stored value, drops the animator charge flag, stops
        /// skill attacks and unlocks, which returns the system to its idle state.
        /// </summary>
        public void OnChargeSkill() {
            ResetChargeSkill();
            ResetSkillCharge();
            CancelSkillCharge();
            StopSkillAttackAll();
            Unlock();
        }

        public void Skill() {
            Owner.characterAnimator.AnimationSkill();
            Owner.characterRenderer.StartBlendColor(ColorNames.BlendSkillAttack);
            Owner.ResetAttackOrder();
            // Starts the no-cancel window. Each Skill call starts its own coroutine.
            StartCoroutine(ProcessCancel());
        }

        /// <summary>
        /// Does nothing during the wait window. Unlike TryCancelSkill, it does not check whether
        /// the skill animation is playing.
        /// </summary>
        public void CancelSkill() {
            if (useCancel) {
                if (isWaitCancel == false) {
                    if (Owner.attackSystem != null) {
                        Owner.attackSystem.StopSkillAttackAll();
                    }

                    if (Owner.characterAnimator != null) {
                        Owner.characterAnimator.RemovePlayingAnimation(PlayingAnimationStates.Skill);
                        Owner.characterAnimator.AnimationIdle();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the stored charge, which SkillCharge has already clamped.
        /// </summary>
        public void SpawnChargeMaxFloatyText() {
            SpawnChargeMaxFloatyText(chargeValue);
        }

        public void SpawnChargeMaxFloatyText(float chargeValue) {
            if ((maxValue + additionalMaxValue) <= chargeValue) {
                if (chargeMaxFloatyText) {
                    Owner.SpawnFloatyStateTextWithKey("ChargeMax");
                }
            }
        }

        /// <summary>
        /// isWaitCancel stays true for cancelDelayTime seconds, and during that time TryCancelSkill
        /// and CancelSkill refuse to cancel.
        /// </summary>
        private IEnumerator ProcessCancel() {
            isWaitCancel = true;

            yield return new WaitForSeconds(cancelDelayTime);

            isWaitCancel = false;
            yield break;
        }
    }
}
