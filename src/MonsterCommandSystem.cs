/*
 * Drives a monster character each step. Facing and animator parameters are refreshed first, even
 * for a dead owner. Then, if the base check finds the owner alive, face, move, blink, flash, dash,
 * jump and attack run in that order. IsExecuted records whether an action took effect, but
 * ExecuteDash, ExecuteAttack and ExecuteJump (when jumpDown is set) first reset it to false, so
 * the returned value reflects the last of those that ran. A successful move followed by an attack
 * still on cooldown therefore returns false.
 */
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 몬스터 캐릭터에게 커멘트를 수행합니다.
    /// </summary>
    public class MonsterCommandSystem : CommandSystem
    {
        /// <summary>
        /// Returns null when Owner is not a MonsterCharacter; the flying checks need a monster
        /// owner.
        /// </summary>
        protected MonsterCharacter Monster
        {
            get
            {
                return Owner as MonsterCharacter;
            }
        }

        public override bool ExecuteCommand()
        {
            Owner.RefreshFlip();
            UpdateAnimatorParameters();

            IsExecuted = false;
            if (base.ExecuteCommand())
            {
                ExecuteFace();

                // 커맨트 실행
                ExecuteMove();
                ExecuteBlink();
                ExecuteFlash();

                // 대쉬 실행
                if (CurrentCommand.dash)
                {
                    // The dash flag is tested here, because this override does not test it itself.
                    ExecuteDash();
                }

                // 점프 실행
                ExecuteJump();

                // 공격 실행
                if (CurrentCommand.attackDown)
                {
                    ExecuteAttack();
                }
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
                if (!Owner.characterAnimator.TryMove())
                {
                    // 이동 불가능한 경우, x 방향 입력 해제
                    CurrentCommand.directionalX = 0.0f;
                    if (Monster.DataCharacter.IsFlying)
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
                    if (Monster.DataCharacter.IsFlying)
                    {
                        CurrentCommand.directionalY = 0.0f;
                    }
                }
            }

            if (Owner.physicsController != null)
            {
                // 물리효과(이동) 적용하기
                if (Owner.physicsController.SetDirectionalInput(CurrentCommand.directionalX, CurrentCommand.directionalY))
                {
                    // A move counts as executed only when the physics controller reports that it
                    // accepted the input.
                    IsExecuted = true;
                }
            }
        }

        /// <summary>
        /// (순간) 위치변경 커맨드를 수행합니다.
        /// </summary>
        protected void ExecuteBlink()
        {
            if (CurrentCommand.blink)
            {
                // Blink has no check beyond its flag, so the animation plays whenever blink is
                // set.
                Owner.characterAnimator.AnimationBlink();
                IsExecuted = true;
            }
        }

        /// <summary>
        /// (순간) 돌진 커맨드를 수행합니다.
        /// </summary>
        protected void ExecuteFlash()
        {
            if (CurrentCommand.flash)
            {
                // A flash is refused while any force velocity is applied to the owner, so it
                // cannot start during another push.
                if (!Owner.physicsController.CheckAppliedAnyForceVelocity())
                {
                    Owner.characterAnimator.AnimationFlash();
                    IsExecuted = true;
                }
            }
        }

        /// <summary>
        /// (방향) 따라 보기 커맨드를 수행합니다.
        /// </summary>
        protected void ExecuteFace()
        {
            if (CurrentCommand.face)
            {
                // Turning needs the animator's approval. On success the owner is flipped toward
                // its target.
                if (Owner.characterAnimator.TryTurn())
                {
                    Owner.characterAnimator.AnimationTurn();
                    Owner.ForceRefreshFlipWithTarget();
                    IsExecuted = true;
                }
            }
        }

        protected override void ExecuteDash()
        {
            // Unlike the base dash, this one does not reset the attack order; instead it applies
            // the DashAttack buff and velocity of order 0.
            IsExecuted = false;
            if (!Owner.characterAnimator.TryDash())
            {
                return;
            }

            if (Owner.ammoSystem != null)
            {
                // With an ammo system present, the dash must also pass its reload check for
                // DashAttack; without one it goes ahead.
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

        protected override void ExecuteJump()
        {
            if (!CurrentCommand.jumpDown)
            {
                return;
            }

            IsExecuted = false;
            if (Owner.buffSystem.IsBlocked(BuffState.Jump))
            {
                return;
            }

            // 플레이어 상태가 점프 가능한 상태가 아니라면 종료
            if (!Owner.characterAnimator.TryJump())
            {
                return;
            }

            // 점프는 공중에서 불가능
            if (!Owner.collisionController.IsGrounded)
            {
                return;
            }

            // A flying monster never jumps, even when grounded.
            if (Monster.DataCharacter.IsFlying)
            {
                return;
            }

            // 물리 점프
            if (CurrentCommand.directionalY >= 0.0f)
            {
                // 강제 점프
                if (Owner.abilitySystem.TryForceJump())
                {
                    // A neutral or upward jump first offers the ability system a forced jump,
                    // whose index is passed as the attack order before the jump animation.
                    // Otherwise a normal physics jump starts.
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
                // Holding down (negative Y) turns the jump into a down-jump, starting the physics
                // jump together with the down-jump animation.
                Owner.physicsController.OnJumpInputDown();
                Owner.characterAnimator.AnimationDownJump();
            }
            IsExecuted = true;
        }

        protected override void ExecuteAttack()
        {
            IsExecuted = false;
            if (Owner.attackSystem.CheckAttackCooldown())
            {
                return;
            }

            // 비행, 지상 상황 확인
            if (!Monster.DataCharacter.IsFlying && !Owner.collisionController.IsGrounded)
            {
                return;
            }

            if (Owner.ammoSystem != null)
            {
                // Ammo is only required when the ammo system has an entry for Attack; monsters
                // without one attack without spending ammo.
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

            // The effects run in this order: the animation for the current weapon attack order,
            // facing from the X input, the Attack buff and velocity, and finally consuming the
            // press.
            Owner.characterAnimator.AnimationAttack(Owner.attackSystem.WeaponAttackOrder.current);
            ForceRefreshFlip();
            ApplyCommandBuff(CharacterAttackTypes.Attack, 0);
            ApplyCommandFV(CharacterAttackTypes.Attack, 0);
            CurrentCommand.attackDown = false;

            IsExecuted = true;
        }
    }
}
