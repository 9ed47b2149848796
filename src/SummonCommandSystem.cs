/*
 * Drives a summoned character from the values in CurrentCommand. ExecuteCommand refreshes flip and
 * animator parameters first. When the base check passes, it runs face, move, blink, flash, dash,
 * jump and attack in that order. Each executor sets or clears the shared IsExecuted, so the result
 * follows the later executors. A dash or attack attempt, or a jump press, that fails clears a
 * success recorded earlier in the same pass.
 */
using UnityEngine;


namespace ObmeRix
{
    public class SummonCommandSystem : CommandSystem
    {
        /// <summary>
        /// The as-cast gives null when the owner is not a SummonCharacter.
        /// </summary>
        protected SummonCharacter Summon
        {
            get
            {
                return Owner as SummonCharacter;
            }
        }

        /// <summary>
        /// Unlike the player, flip is refreshed before the executors. Dash and attack run only when
        /// their buttons are set in the command.
        /// </summary>
        public override bool ExecuteCommand()
        {
            Owner.RefreshFlip();
            UpdateAnimatorParameters();

            IsExecuted = false;

            if (base.ExecuteCommand())
            {
                ExecuteFace();
                ExecuteMove();
                ExecuteBlink();
                ExecuteFlash();

                if (CurrentCommand.dash)
                {
                    ExecuteDash();
                }
                ExecuteJump();

                if (CurrentCommand.attackDown)
                {
                    ExecuteAttack();
                }
            }

            return IsExecuted;
        }

        /// <summary>
        /// Refused movement zeroes horizontal input in the command itself, and vertical input too
        /// for flying summons. So a flyer stops on both axes, while a walker keeps its vertical
        /// input. IsExecuted follows SetDirectionalInput's result.
        /// </summary>
        protected override void ExecuteMove()
        {
            if (Owner.characterAnimator != null)
            {
                if (!Owner.characterAnimator.TryMove())
                {
                    CurrentCommand.directionalX = 0f;
                    if (Summon.DataCharacter.IsFlying)
                    {
                        CurrentCommand.directionalY = 0f;
                    }
                }
            }

            if (Owner.buffSystem != null)
            {
                if (Owner.buffSystem.IsBlocked(BuffState.Move))
                {
                    CurrentCommand.directionalX = 0f;
                    if (Summon.DataCharacter.IsFlying)
                    {
                        CurrentCommand.directionalY = 0f;
                    }
                }
            }

            if (Owner.physicsController != null)
            {
                if (Owner.physicsController.SetDirectionalInput(CurrentCommand.directionalX , CurrentCommand.directionalY))
                {
                    IsExecuted = true;
                }
            }
        }

        protected void ExecuteBlink()
        {
            // Blink has no checks beyond the command flag.
            if (CurrentCommand.blink)
            {
                Owner.characterAnimator.AnimationBlink();
                IsExecuted = true;
            }
        }

        protected void ExecuteFlash()
        {
            if (CurrentCommand.flash)
            {
                // Flash plays only when no force velocity is applied.
                if (!Owner.physicsController.CheckAppliedAnyForceVelocity())
                {
                    Owner.characterAnimator.AnimationFlash();
                    IsExecuted = true;
                }
            }
        }

        protected void ExecuteFace()
        {
            // A turn that the animator allows plays the animation and flips toward the target.
            if (CurrentCommand.face)
            {
                if (Owner.characterAnimator.TryTurn())
                {
                    Owner.characterAnimator.AnimationTurn();
                    Owner.ForceRefreshFlipWithTarget();
                    IsExecuted = true;
                }
            }
        }

        /// <summary>
        /// Needs only the animator's permission. A summon with an ammo system must also use reload
        /// for dash attacks, while one without skips that check. No ammo is spent here.
        /// </summary>
        protected override void ExecuteDash()
        {
            IsExecuted = false;

            if (!(Owner.characterAnimator.TryDash()))
            {
                return;
            }

            if (Owner.ammoSystem != null)
            {
                if (!Owner.ammoSystem.CheckUseReload(CharacterAttackTypes.DashAttack))
                {
                    return;
                }
            }

            Owner.characterAnimator.AnimationDash();
            ApplyCommandBuff(CharacterAttackTypes.DashAttack, 0);
            ApplyCommandFV(CharacterAttackTypes.DashAttack, 0);

            IsExecuted = true;
        }

        /// <summary>
        /// Only grounded, non-flying summons jump. Vertical input of zero or more uses the force
        /// jump when the ability system allows it, passing its index to the animator; otherwise it
        /// does a physics jump. Negative input, such as -1, does a down jump.
        /// </summary>
        protected override void ExecuteJump()
        {
            if (!CurrentCommand.jumpDown)
                return;

            IsExecuted = false;

            if (Owner.buffSystem.IsBlocked(BuffState.Jump))
            {
                return;
            }

            if (!Owner.characterAnimator.TryJump())
            {
                return;
            }

            if (!Owner.collisionController.IsGrounded)
            {
                return;
            }

            if (Summon.DataCharacter.IsFlying)
            {
                return;
            }

            if (CurrentCommand.directionalY >= 0f)
            {
                if (Owner.abilitySystem.TryForceJump())
                {
                    Owner.characterAnimator.UpdateAnimatorAttackOrderParameter(Owner.abilitySystem.ForceJump.Index);
                    Owner.characterAnimator.AnimationJump();
                }
                else
                {
                    Owner.physicsController.OnJumpInputDown();
                }
            }
            else
            {
                Owner.physicsController.OnJumpInputDown();
                Owner.characterAnimator.AnimationDownJump();
            }

            IsExecuted = true;
        }

        /// <summary>
        /// Checks cooldown, then ground (skipped for flyers), then ammo, then the animator. On
        /// success it faces via ForceRefreshFlip, applies order-0 buff and force velocity, and
        /// clears attackDown in the command.
        /// </summary>
        protected override void ExecuteAttack()
        {
            IsExecuted = false;

            if (Owner.attackSystem.CheckAttackCooldown())
            {
                return;
            }

            if (!Summon.DataCharacter.IsFlying)
            {
                if (!Owner.collisionController.IsGrounded)
                {
                    return;
                }
            }

            if (Owner.ammoSystem != null)
            {
                // An ammo system with no Attack entry does not gate the attack.
                if (Owner.ammoSystem.ContainsKey(CharacterAttackTypes.Attack))
                {
                    if (!Owner.ammoSystem.TryUseFireWithAmmo(CharacterAttackTypes.Attack))
                    {
                        return;
                    }
                }
            }

            if (!Owner.characterAnimator.TryAttack())
            {
                return;
            }

            Owner.characterAnimator.AnimationAttack(Owner.attackSystem.WeaponAttackOrder.current);
            ForceRefreshFlip();
            ApplyCommandBuff(CharacterAttackTypes.Attack, 0);
            ApplyCommandFV(CharacterAttackTypes.Attack, 0);

            CurrentCommand.attackDown = false;
            IsExecuted = true;
        }
    }
}
