/*
 * Base component that holds a character's current CommandInfo and applies it to the owning
 * Character's animator, physics, charge and attack systems. Input arrives through
 * AddCurrentCommandInfo or the SetDirectionalInput overloads. Subclasses override ExecuteCommand
 * to act on that input each step, using the base version as a death check and the protected
 * helpers for dashing, facing and attack buffs. OnInit must run first, since it creates
 * CurrentCommand and resolves Owner, and every other method relies on both.
 */
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 캐릭터에게 커멘트를 수행합니다.
    /// </summary>
    public abstract class CommandSystem : XBehaviour
    {
        /// <summary>
        /// If left empty, this is resolved in OnInit from the nearest parent Character.
        /// </summary>
        public Character Owner;

        // ------------------------------------------------------------------------------------
        // Field

        public CommandInfo CurrentCommand;  // 현재 커맨드
        public bool IsExecuted = false;     // 수행 유무

        // ------------------------------------------------------------------------------------
        // Unity

        /// <summary>
        /// 인스턴스화 이후에 한번만 호출
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            // A new instance is created on every init, so any value serialized into CurrentCommand
            // is replaced here.
            CurrentCommand = new CommandInfo();
            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<Character>();
            }
        }

        // ------------------------------------------------------------------------------------
        // Method

        /// <summary>
        /// 초기화
        /// </summary>
        public virtual void ResetCommand()
        {
            // The reset, with its animator and physics calls, only runs when something in the
            // command is set; an idle command is left alone.
            if (CurrentCommand.isChanged)
            {
                ForceResetCommand();
            }
        }

        /// <summary>
        /// 홀드 초기화
        /// </summary>
        protected void ResetHold()
        {
            // Clears the hold values kept by the input system, not the hold timers on
            // CurrentCommand.
            if (InputManager.InputSystem != null)
            {
                InputManager.InputSystem.ResetCharacterHoldValue();
            }
        }

        /// <summary>
        /// 차지 초기화
        /// </summary>
        protected void ResetCharge()
        {
            if (Owner.chargeSystem != null)
            {
                Owner.chargeSystem.ResetChargeValue();
                Owner.chargeSystem.ResetChargeComplete();
                Owner.chargeSystem.PlayResetChargeAnimation();
            }
        }

        /// <summary>
        /// 강제로 초기화
        /// </summary>
        public void ForceResetCommand()
        {
            // CommandInfo.Reset keeps chargeHold and skillHold, so a charge in progress survives
            // this call.
            CurrentCommand.Reset();

            if (Owner.characterAnimator != null)
            {
                Owner.characterAnimator.ResetAnimatorParameters();
                Owner.characterAnimator.ResetPhysicsAnimatorParameters();
            }

            // 물리효과(이동) 초기화
            if (Owner.physicsController != null)
            {
                Owner.physicsController.SetDirectionalInput(0, 0);
            }
        }

        /// <summary>
        /// 입력된 커맨드 정보를 적용시킵니다.
        /// </summary>
        public virtual void AddCurrentCommandInfo(CommandInfo commandInfo)
        {
            // A dead owner's input is dropped and the stored command is cleared, so nothing queued
            // gets executed afterwards.
            if (Owner.MyVital.CheckDied())
            {
                ResetCommand();
                return;
            }

            // The command is cloned so that later changes the caller makes to commandInfo do not
            // reach the stored command.
            CurrentCommand = commandInfo.Clone();
        }

        /// <summary>
        /// 커맨드를 수행합니다.
        /// </summary>
        public virtual bool ExecuteCommand()
        {
            // 죽었는가?
            if (Owner.MyVital.CheckDied())
            {
                return false;
            }

            // Returns true only while the owner is alive, and subclasses call it to gate their own
            // steps.
            return true;
        }

        protected abstract void ExecuteMove();
        protected abstract void ExecuteJump();
        protected abstract void ExecuteAttack();

        /// <summary>
        /// 대쉬 커맨드를 수행합니다.
        /// </summary>
        protected virtual void ExecuteDash()
        {
            // Requires both the dash flag and the animator's TryDash. On success it plays the dash
            // and resets the owner's attack order.
            if (!CurrentCommand.dash)
            {
                return;
            }

            if (!Owner.characterAnimator.TryDash())
            {
                return;
            }

            Owner.characterAnimator.AnimationDash();
            Owner.ResetAttackOrder();
        }

        /// <summary>
        /// 애니메이터의 파라미터 업데이트
        /// </summary>
        public void UpdateAnimatorParameters()
        {
            Owner.characterAnimator.UpdateAnimatorParameters(CurrentCommand);
        }

        /// <summary>
        /// 방향 커맨드 입력
        /// </summary>
        public void SetDirectionalInput(Vector2 newDirectionalInput)
        {
            CurrentCommand.directionalX = newDirectionalInput.x;
            CurrentCommand.directionalY = newDirectionalInput.y;
        }

        public void SetDirectionalInput(float x, float y)
        {
            CurrentCommand.directionalX = x;
            CurrentCommand.directionalY = y;
        }

        /// <summary>
        /// 캐릭터의 Flip 정보 갱신
        /// </summary>
        protected bool ForceRefreshFlip()
        {
            // Positive X calls ForceSetFlip(true) and negative X calls it with false. Exactly zero
            // leaves facing unchanged and returns false.
            if (CurrentCommand.directionalX > 0.0f)
            {
                Owner.ForceSetFlip(true);
                return true;
            }
            else if (CurrentCommand.directionalX < 0.0f)
            {
                Owner.ForceSetFlip(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 공격 커맨드를 실행하기 전, 버프 정보 업데이트
        /// </summary>
        protected void ApplyCommandBuff(CharacterAttackTypes attackType, int order = 0)
        {
            // If there is no attack entity for this type and order, the step is skipped without
            // error.
            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(attackType, order);
            if (attackEntity != null)
            {
                attackEntity.ApplyCommandBuff();
            }
        }

        /// <summary>
        /// 공격 커맨드를 실행하기 전, 속도 정보 업데이트
        /// </summary>
        protected void ApplyCommandFV(CharacterAttackTypes attackType, int order = 0)
        {
            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(attackType, order);
            if (attackEntity != null)
            {
                attackEntity.ApplyCommandFV();
            }
        }
    }
}
