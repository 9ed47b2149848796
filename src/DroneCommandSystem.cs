/*
 * Drives a drone-type character. Each ExecuteCommand call applies movement, then a possible
 * attack, then refreshes facing, and it skips all three when the owner is missing or dead. Both
 * movement and attack consult DataCharacter.IsFlying, so a flying drone loses both axes when
 * movement is blocked and may attack in the air.
 */
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 드론 캐릭터에게 커멘트를 수행합니다.
    /// </summary>
    public class DroneCommandSystem : CommandSystem
    {
        /// <summary>
        /// Returns null when Owner is not a Drone, so the branches that read Drone.DataCharacter
        /// need a Drone owner.
        /// </summary>
        protected Drone Drone
        {
            get
            {
                return Owner as Drone;
            }
        }

        // ------------------------------------------------------------------------------------
        // Method

        /// <summary>
        /// 저장된 커멘드들을 수행합니다.
        /// </summary>
        public override bool ExecuteCommand()
        {
            IsExecuted = false;
            if (Owner != null && !Owner.MyVital.CheckDied())
            {
                ExecuteMove();
                ExecuteAttack();

                Owner.RefreshFlip();
            }
            return IsExecuted;
        }

        /// <summary>
        /// 이동 커멘드를 실행합니다.
        /// </summary>
        protected override void ExecuteMove()
        {
            // 이동 가능한 경우
            if (Owner.characterAnimator != null)
            {
                // When the animator refuses movement, horizontal input is dropped. A flying drone
                // also loses vertical input, while a grounded one keeps it.
                if (!Owner.characterAnimator.TryMove())
                {
                    // 이동 불가능한 경우, x 방향 입력 해제
                    CurrentCommand.directionalX = 0.0f;
                    if (Drone.DataCharacter.IsFlying)
                    {
                        CurrentCommand.directionalY = 0.0f;
                    }
                }
            }

            // 버프 효과로 이동 불가능한 경우, x 방향 입력 해제
            if (Owner.buffSystem != null)
            {
                if (Owner.buffSystem.IsBlocked(BuffState.Move))
                {
                    CurrentCommand.directionalX = 0.0f;
                    if (Drone.DataCharacter.IsFlying)
                    {
                        CurrentCommand.directionalY = 0.0f;
                    }
                }
            }

            if (Owner.physicsController != null)
            {
                // 물리효과(이동) 적용하기
                Owner.physicsController.SetDirectionalInput(CurrentCommand.directionalX, CurrentCommand.directionalY);
            }
        }

        protected override void ExecuteJump()
        {
        }

        protected override void ExecuteAttack()
        {
            if (!CurrentCommand.attackDown)
            {
                return;
            }

            // A true result from the cooldown check means the attack is not ready yet.
            if (Owner.attackSystem.CheckAttackCooldown())
            {
                return;
            }

            if (!Owner.characterAnimator.TryAttack())
            {
                return;
            }

            if (!Drone.DataCharacter.IsFlying && !Owner.collisionController.IsGrounded)
            {
                return;
            }

            Owner.characterAnimator.AnimationAttack(Owner.attackSystem.WeaponAttackOrder.current);
            // Clearing the flag consumes the press, so the same command does not attack again on
            // the next call.
            CurrentCommand.attackDown = false;
        }
    }
}
