/*
 * Runs a short parry window on fixed-update steps. StartContinuousParrying enables the collider
 * and starts ProcessParrying. On each step, if the owner's Parrying stat is at least 1 and nothing
 * has been parried yet, the coroutine box-casts around the owner. Each hit is routed to monster
 * handling (layer 12) or projectile handling (layer 13). A successful parry runs ParryingAttack,
 * which sets m_isParrying so later steps in the same window do nothing. The window ends either
 * when the time runs out or through StopContinuousParrying, and both paths go through EndParrying.
 */
using System.Collections;
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix
{
    public class ParryingSystem : XBehaviour
    {
        public Character Owner;
        public Collider2D ParryingCollider;

        /// <summary>
        /// Damage and speed handed to a parried projectile through ApplyParrying.
        /// </summary>
        public int ProjectileDamage = 100;
        public float ProjectileMoveSpeed = 2.0f;
        /// <summary>
        /// Length of the window in seconds, counted in fixed time steps.
        /// </summary>
        public float ParryingDuration = 0.04f;

        /// <summary>
        /// Set by ParryingAttack and cleared at the start and end of each window, so at most one
        /// step per window casts for targets.
        /// </summary>
        protected bool m_isParrying;
        /// <summary>
        /// Non-null while a window is running; the null check in StartContinuousParrying keeps a
        /// second coroutine from starting.
        /// </summary>
        protected Coroutine m_continuousParryingCoroutine;

        protected override void OnStart()
        {
            m_isParrying = false;
            SetColliderEnabled(false);
        }

        /// <summary>
        /// Calling this while a window is already running resets the parried flag and re-enables
        /// the collider, but it does not restart the timer.
        /// </summary>
        public void StartContinuousParrying()
        {
            m_isParrying = false;
            SetColliderEnabled(true);

            if (m_continuousParryingCoroutine == null)
            {
                m_continuousParryingCoroutine = StartCoroutine(ProcessParrying());
            }
        }

        public void StopContinuousParrying()
        {
            if (m_continuousParryingCoroutine != null)
            {
                StopCoroutine(m_continuousParryingCoroutine);
                m_continuousParryingCoroutine = null;
            }

            EndParrying();
        }

        /// <summary>
        /// Shared by the timeout path and the manual stop path. It removes the PermanentalImmunity
        /// buff from the owner and turns the collider off.
        /// </summary>
        private void EndParrying()
        {
            Owner.buffSystem.Remove(BuffNames.PermanentalImmunity);
            m_isParrying = false;
            SetColliderEnabled(false);
        }

        private void SetColliderEnabled(bool value)
        {
            if (ParryingCollider != null)
            {
                ParryingCollider.enabled = value;
            }
        }

        /// <summary>
        /// Time is added after each yield and checked afterwards, so the step that reaches the
        /// duration still runs. With a 0.02 s fixed step and the default 0.04 s duration, elapsed
        /// becomes 0.02 and then 0.04, which gives two parry checks before the loop exits.
        /// </summary>
        private IEnumerator ProcessParrying()
        {
            float elaspedTime = 0.0f;
            var wait = new WaitForFixedUpdate();

            while (elaspedTime < ParryingDuration)
            {
                yield return wait;
                elaspedTime += Time.fixedDeltaTime;

                // TryParrying is checked once per step, before the cast. Every collider hit in
                // that step is therefore passed to DoParrying, even after the first one succeeds.
                if (TryParrying())
                {
                    // Zero distance makes this an overlap test at the owner's position. Mask 12288
                    // sets bits 12 and 13, which are the two layers DoParrying handles.
                    RaycastHit2D[] hitArray = Physics2D.BoxCastAll(transform.position, ParryingCollider.bounds.size, 0,
                        Vector2.right, 0, 12288);
                    if (hitArray != null)
                    {
                        for (int i = 0; i < hitArray.Length; i++)
                        {
                            DoParrying(hitArray[i].collider);
                        }
                    }
                }
            }

            EndParrying();

            // Clearing the handle lets the next StartContinuousParrying open a new window.
            m_continuousParryingCoroutine = null;
        }

        public bool TryParrying()
        {
            if (Owner.statSystem.FindValueToInt(StatNames.Parrying) < 1)
            {
                return false;
            }

            if (m_isParrying)
            {
                return false;
            }

            return true;
        }

        private void SetForceVelocityToTarget(int FVTID, Character targetCharacter)
        {
            var fvInfo = new FVInfo();
            fvInfo.SetUp(FVTID, Owner, targetCharacter);
            targetCharacter.SetForceVelocity(fvInfo);
        }

        private void DoParrying(Collider2D collision)
        {
            int layer = collision.gameObject.layer;
            Character character;

            switch (layer)
            {
                case 12:
                    character = CharacterManager.Instance.Find(collision);
                    // A dash parry is tried first. Only a monster that was not dash-parried is
                    // then checked for a normal-attack parry.
                    if (character == null || ParryingDashMonster(character))
                    {
                        break;
                    }

                    ParryingAttackMonster(character);
                    break;

                case 13:
                    Projectile projectile = ProjectileManager.Instance.Find(collision);
                    if (projectile != null && projectile.TryParrying(Owner))
                    {
                        ParryingProjectile(projectile);
                    }

                    break;
            }
        }

        /// <summary>
        /// Applies only when the target's physics controller reports this knockback id through
        /// CheckAppliedForceVelocity. In that case it clears external force, applies the knockback
        /// from the owner, stops dash and force-jump attacks, and interrupts the target's attack
        /// animation.
        /// </summary>
        private bool ParryingDashMonster(Character targetCharacter)
        {
            if (targetCharacter.physicsController != null)
            {
                int FVTID = BitConvert.Enum32ToInt(FVNames.FV_MonsterParryingKnockback);
                if (targetCharacter.physicsController.CheckAppliedForceVelocity(FVTID))
                {
                    targetCharacter.physicsController.ResetForceVelocityExtern();
                    SetForceVelocityToTarget(FVTID, targetCharacter);

                    if (targetCharacter.attackSystem != null)
                    {
                        targetCharacter.attackSystem.StopDashAttack();
                        targetCharacter.attackSystem.StopForceJumpAttack();
                    }

                    ParryingAttack();
                    if (targetCharacter.characterAnimator != null)
                    {
                        targetCharacter.characterAnimator.IsAttacking = false;
                        targetCharacter.characterAnimator.AnimationDamage();
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parries only a target whose animator reports IsAttacking. The inner block can use
        /// characterAnimator because the outer condition already checked it.
        /// </summary>
        private bool ParryingAttackMonster(Character targetCharacter)
        {
            if (targetCharacter.characterAnimator != null
                && targetCharacter.characterAnimator.IsAttacking)
            {
                if (targetCharacter.attackSystem != null)
                {
                    targetCharacter.attackSystem.StopNormalAttack();
                }

                ParryingAttack();
                {
                    targetCharacter.characterAnimator.IsAttacking = false;
                    targetCharacter.characterAnimator.AnimationDamage();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs only after projectile.TryParrying(Owner) succeeded. The projectile is retargeted to
        /// the owner's target layer before the parry speed and damage are applied.
        /// </summary>
        private bool ParryingProjectile(Projectile projectile)
        {
            projectile.SetTargetLayer(Owner.TargetLayer);
            projectile.ApplyParrying(Owner, ProjectileMoveSpeed, ProjectileDamage);

            ParryingAttack();

            return true;
        }

        /// <summary>
        /// Every successful parry path ends here. Setting m_isParrying last blocks further casts
        /// for the rest of the window.
        /// </summary>
        private void ParryingAttack()
        {
            if (Owner.characterAnimator != null)
            {
                Owner.characterAnimator.UpdateAnimatorParameter("IsParrying", true);
            }

            if (Owner.attackSystem != null)
            {
                Owner.attackSystem.DoParryingAttack();
            }

            Owner.StartPlayerImmunity();

            XMainCamera.Instance.Shake(CameraShakePro.ShakeNames.PlayerCharacterParrying);
            JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerParrying);
            {
                Owner.SpawnFloatyImmuneText(StringGetter.GetStateName(StateNames.Parrying));
            }

            m_isParrying = true;
        }
    }
}
