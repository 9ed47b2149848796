/*
 * Turns player input into character actions once per frame. Update pulls the input manager's
 * command into the current command, unless input is held for a time-stopper wait. LateUpdate, once
 * started, runs ExecuteCommand, updates animator parameters and resets the command, so each
 * executor sees one frame of input. ExecuteCommand calls the executors in a fixed order; each
 * checks its own button, buff blocks and animator or ability permission before acting. They share
 * IsExecuted and IsBlockFlip, and most clear hold, charge and any reserved attack when they fire.
 * A reserved attack lets a refused press be replayed on a following frame.
 */
using UnityEngine;




namespace ObmeRix
{
    public class PlayerCommandSystem : CommandSystem
    {
        /// <summary>
        /// Seconds a reservation stays pending before the auto-cancel coroutine clears it.
        /// </summary>
        [SerializeField]
        protected float m_autoCancelTimeOfReservedAttack = 0.1f;

        /// <summary>
        /// When false, ReserveAttack, CancelReservedAttack and ApplyReservedAttack do nothing.
        /// </summary>
        [SerializeField]
        protected bool m_useReservedAttack;

        /// <summary>
        /// True while a refused attack press waits to be replayed by ApplyReservedAttack.
        /// </summary>
        [SerializeField]
        protected bool m_reservedAttackDown;

        /// <summary>
        /// Non-null while the auto-cancel timer runs. A running timer is never restarted, so the
        /// timeout counts from the first reservation.
        /// </summary>
        protected Coroutine m_autoCancelCoroutine;

        /// <summary>
        /// Cleared at the start of each pass and set by executors that force a facing, so the final
        /// RefreshFlip leaves that facing in place for the frame.
        /// </summary>
        protected bool IsBlockFlip = false;


        protected void Update()
        {
            if (!GameOption.IsWaitingInputForTimeStoper)
            {
                // The manager's command is reset right after it is added, so one input is not
                // added twice.
                CommandInfo newCommand = InputManager.GetCharacterCommand();
                AddCurrentCommandInfo(newCommand);
                InputManager.ResetCharacterCommand();
            }
        }

        protected void LateUpdate()
        {
            if (isStarted)
            {
                // Running in LateUpdate means this frame's input has already been added in Update.
                // Resetting CurrentCommand afterwards stops one-frame presses such as attackDown
                // from carrying over.
                ExecuteCommand();
                UpdateAnimatorParameters();
                CurrentCommand.Reset();
            }
        }

        /// <summary>
        /// Returns whether an executor set IsExecuted. In this class only a grounded normal attack
        /// sets it.
        /// </summary>
        public override bool ExecuteCommand()
        {
            if (base.ExecuteCommand())
            {
                IsExecuted = false;
                IsBlockFlip = false;

                // Applied first, so the replayed attackDown is in place when ExecuteAttack runs
                // near the end of this pass.
                ApplyReservedAttack();
                ExecuteInteraction();
                ExecuteTalk(); // 대화
                ExecuteMove(); // 이동
                ExecuteDash(); // 대쉬
                ExecuteJump(); // 점프

                ExecuteParrying(); // 패링
                ExecuteReload(); // 장전

                ExecuteSkill(); // 스킬
                ExecuteCharge(); // 차지

                ExecuteSubweapon(); // 막무기
                ExecuteActiveGear(); // 기어
                ExecuteHyperCore(); // 하이퍼 코어

                ExecuteAttack();

                // Runs last and is skipped when an executor set IsBlockFlip, so a forced facing
                // from this frame is not overwritten.
                RefreshFlip(); // 플립

                return IsExecuted;
            }

            return false;
        }

        private void RefreshFlip()
        {
            if (!IsBlockFlip)
            {
                Owner.RefreshFlip();
            }
        }

        /// <summary>
        /// A dash press, or an applied external force velocity that carries input direction, allows
        /// movement without the animator and buff checks. Otherwise the animator must allow moving
        /// and the Move state must not be blocked.
        /// </summary>
        protected bool TryMove()
        {
            if (CurrentCommand.dash)
            {
                return true;
            }

            if (Owner.physicsController.CheckAppliedAnyForceVelocity())
            {
                if (Owner.physicsController.IsInputDirection)
                {
                    return true;
                }
            }

            if (!Owner.characterAnimator.TryMove())
            {
                return false;
            }

            if (Owner.buffSystem.IsBlocked(BuffState.Move))
            {
                return false;
            }

            return true;
        }

        protected bool TryDiveAttack()
        {
            return false;
        }

        /// <summary>
        /// Checks only the NormalAttack buff block and the player animator. Ammo is handled
        /// separately by TryReload in ExecuteAttack.
        /// </summary>
        protected bool TryAttack()
        {
            if (Owner.IsBlockedState(BuffState.NormalAttack))
            {
                return false;
            }

            if (!Owner.PlayerAnimator.TryAttack())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The ability system must allow an air attack, and the character must be airborne or
        /// pressing jump this frame. So jump plus attack on the ground also counts as an air
        /// attack.
        /// </summary>
        protected bool TryAirAttack()
        {
            if (Owner.abilitySystem.TryAirAttack())
            {
                if (!Owner.collisionController.IsGrounded)
                {
                    return true;
                }

                if (CurrentCommand.jumpDown)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The other side of TryAirAttack's position test: grounded with no jump press this frame.
        /// </summary>
        protected bool TryNormalAttack()
        {
            // 점프 중이 아니어야 한다
            if (!Owner.collisionController.IsGrounded)
            {
                return false;
            }

            // 점프 입력을 누르지 않았어야 한다
            if (CurrentCommand.jumpDown)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the attack must be held back for reloading, and false when it may go
        /// ahead. A missing ammo system, or a weapon that does not use reload, always gives false.
        /// </summary>
        protected bool TryReload(CharacterAttackTypes attackType)
        {
            // 캐릭터가 연발무기를 사용하고 있는지? 
            if (Owner.ammoSystem != null && Owner.ammoSystem.CheckUseReload(attackType))
            {
                // No magazine at all starts a reload and holds the attack back.
                if (!Owner.ammoSystem.CheckHaveMagazine(attackType))
                {
                    Owner.ammoSystem.Reload(attackType);
                    return true;
                }
                else if (Owner.ammoSystem.CheckReloading(attackType))
                {
                    // Reloading 상태면 공격할 수 없도록 한다

                    if (Owner.ammoSystem.CheckReloadOneByOne(attackType))
                    {
                        // 각각 장전해야 하기 때문에 
                        // 장전 상태에서 해당 공격키를 입력했다면 공격을 진행한다
                        if (Owner.ammoSystem.TryUseAmmo(attackType))
                        {
                            // The reload is stopped and false lets the attack fire with a round
                            // that TryUseAmmo accepted.
                            Owner.ammoSystem.StopReload(attackType);
                            return false;
                        }
                    }
                    else if (Owner.ammoSystem.CheckReloadOneForEachShot(attackType))
                    {
                        if (Owner.ammoSystem.TryUseAmmo(attackType))
                        {
                            return false;
                        }
                    }

                    // While reloading, the attack is held back if no round was accepted, or if the
                    // reload style is neither one-by-one nor one-for-each-shot.
                    return true;
                }

                // 공격 가능 횟수를 확인하고 남은 횟수만 있다면 장전한다
                if (!Owner.ammoSystem.TryUseAmmo(attackType))
                {
                    // A refused TryUseAmmo starts a reload and holds the attack back.
                    Owner.ammoSystem.Reload(attackType);
                    return true;
                }

                // One-for-each-shot weapons start a reload right after an accepted shot. The
                // method still returns false, so that shot goes ahead.
                if (Owner.ammoSystem.CheckReloadOneForEachShot(attackType))
                {
                    Owner.ammoSystem.Reload(attackType);
                }
            }

            return false;
        }

        /// <summary>
        /// Interaction works only on the ground. It tries a map object and then an NPC on the same
        /// press.
        /// </summary>
        protected void ExecuteInteraction()
        {
            if (!CurrentCommand.interaction)
            {
                return;
            }

            if (!Owner.collisionController.IsGrounded)
            {
                return;
            }

            Owner.mapTriggerSensor.OperateMapObject();
            Owner.mapTriggerSensor.OperateNPC();
        }

        /// <summary>
        /// Talking also requires being grounded.
        /// </summary>
        protected void ExecuteTalk()
        {
            if (!CurrentCommand.talk)
            {
                return;
            }

            if (!Owner.collisionController.IsGrounded)
            {
                return;
            }

            Owner.mapTriggerSensor.TalkNPC();
        }

        /// <summary>
        /// When movement is refused, zero horizontal input is sent but the vertical input is kept.
        /// </summary>
        protected override void ExecuteMove()
        {
            float dirX = CurrentCommand.directionalX;

            if (!TryMove())
            {
                dirX = 0f;
            }
            Owner.physicsController.SetDirectionalInput(dirX, CurrentCommand.directionalY);
        }

        /// <summary>
        /// Nothing happens while Jump is blocked or the animator refuses a jump. Past those checks,
        /// a jump press either starts a ground jump or tries an air jump, and then clears hold,
        /// charge and any reserved attack.
        /// </summary>
        protected override void ExecuteJump()
        {
            if (Owner.buffSystem.IsBlocked(BuffState.Jump))
            {
                return;
            }

            if (!Owner.characterAnimator.TryJump())
            {
                return;
            }

            if (CurrentCommand.jumpDown)
            {
                if (Owner.collisionController.IsGrounded)
                {
                    // A ground jump first removes any dash force velocity through CancelDash.
                    CancelDash();

                    Owner.characterAnimator.AnimationJump();

                    // With a force velocity applied, the jump goes through the controller's
                    // during-force path when that force carries input direction. When the force
                    // has priority zero, it is reset and a normal jump follows. Otherwise only the
                    // jump animation plays.
                    if (Owner.physicsController.CheckAppliedAnyForceVelocity())
                    {
                        if (Owner.physicsController.CheckAppliedForceVelocityHasInputDirection())
                        {
                            Owner.physicsController.OnJumpInputDownDuringFV();
                        }
                        else if (Owner.physicsController.CheckAppliedForceVelocityPriorityIsZero())
                        {
                            Owner.physicsController.ResetForceVelocityExtern();
                            Owner.physicsController.OnJumpInputDown();
                            Owner.ResetAttackOrder();
                        }
                    }
                    else
                    {
                        Owner.physicsController.OnJumpInputDown();
                        Owner.ResetAttackOrder();
                    }
                }
                else
                {
                    // In the air, the ability system decides whether an air jump is available.
                    // DoAirJump is called after the jump, animation and color blend start.
                    if (Owner.abilitySystem.TryAirJump())
                    {
                        CancelDash();

                        Owner.physicsController.OnJumpInputDown();

                        Owner.characterAnimator.AnimationAirJump();
                        Owner.characterRenderer.StartBlendColor(ColorNames.BlendAirJump);
                        Owner.abilitySystem.DoAirJump();
                    }
                }

                // Runs on every jump press that passed the block checks, even when neither a
                // ground jump nor an air jump happened.
                ResetHold();
                ResetCharge();
                CancelReservedAttack();
            }

            if (CurrentCommand.jumpUp)
            {
                // The release is forwarded whenever the Jump block and animator checks passed.
                Owner.physicsController.OnJumpInputUp();
            }
        }

        /// <summary>
        /// The animator and the dash ability must both allow a dash, and the Dash state must be
        /// unblocked. If TryReload reports the dash attack is reloading, the dash does not happen.
        /// </summary>
        protected override void ExecuteDash()
        {
            if (!CurrentCommand.dash)
            {
                return;
            }

            // The dash ability keeps the dash count and its cooldown.
            if (!(Owner.characterAnimator.TryDash() && Owner.abilitySystem.TryDash()))
            {
                return;
            }

            if (Owner.IsBlockedState(BuffState.Dash))
            {
                return;
            }

            if (TryReload(CharacterAttackTypes.DashAttack))
            {
                return;
            }
            
            // When ForceRefreshFlip returns true, IsBlockFlip stops the final RefreshFlip from
            // changing facing this frame.
            if (ForceRefreshFlip())
            {
                IsBlockFlip = true;
            }

            ResetHold();
            ResetCharge();
            CancelReservedAttack();

            // The dash spends its ammo. TryReload then runs again to see whether the dash attack
            // now needs reloading, and Reload is called if so.
            if (Owner.ammoSystem != null)
            {
                Owner.ammoSystem.UseAmmo(CharacterAttackTypes.DashAttack);
                Owner.ammoSystem.SetCountUCAmmo(CharacterAttackTypes.DashAttack);

                if (TryReload(CharacterAttackTypes.DashAttack))
                {
                    Owner.ammoSystem.Reload(CharacterAttackTypes.DashAttack);
                }
            }

            Owner.characterAnimator.AnimationDash();
            Owner.characterRenderer.StartBlendColor(ColorNames.BlendDash);

            ApplyCommandBuff(CharacterAttackTypes.DashAttack, 0);
            ApplyCommandFV(CharacterAttackTypes.DashAttack, 0);

            // Like a ground jump and subweapon fire, a dash resets the owner's attack order.
            Owner.ResetAttackOrder();
        }

        /// <summary>
        /// Tries an air attack, then a grounded normal attack. If neither fires, a grounded
        /// character that is not reloading and not at the minimum attack order reserves the press
        /// for a later frame.
        /// </summary>
        protected override void ExecuteAttack()
        {
            if (!CurrentCommand.attackDown)
            {
                return;
            }

            if (TryDiveAttack())
            {
                Owner.abilitySystem.StartDiveAttack();

                if (Owner.characterAnimator.TryDiveAttack())
                {
                    Owner.characterAnimator.AnimationDiveAttack();
                }

                Owner.characterRenderer.StartBlendColor(ColorNames.BlendDiveAttack);
            }
            else
            {
                // TryReload runs only after TryAttack succeeds, so ammo is only touched for
                // attacks that the buffs and animator allow.
                if (TryAttack() && !TryReload(CharacterAttackTypes.Attack))
                {
                    if (TryAirAttack())
                    {
                        Owner.abilitySystem.DoAirAttack();
                        Owner.characterAnimator.AnimationAirAttack();

                        // With horizontal input, the attack faces that way and IsBlockFlip keeps
                        // it. For example, directionalX = -0.4 forces facing left.
                        if (Mathf.Abs(CurrentCommand.directionalX) > 0f)
                        {
                            Owner.ForceSetFlip(CurrentCommand.directionalX > 0f);
                            IsBlockFlip = true;
                        }
                        return;
                    }
                    else if (TryNormalAttack())
                    {
                        // 공격자세가 초기화 되기 때문에 파워 공격을 미리 체크 후
                        // 파워 공격일 경우 BlendColor 를 시작하도록 한다
                        if (Owner.attackSystem.WeaponAttackOrder.CheckMax())
                        {
                            Owner.characterRenderer.StartBlendColor(ColorNames.BlendPowerAttack);
                        }

                        // The current order picks the attack animation. The command buff and force
                        // velocity for that order are applied only when horizontal input is held.
                        int currentOrder = Owner.attackSystem.WeaponAttackOrder.current;
                        Owner.characterAnimator.AnimationAttack(currentOrder);

                        Owner.attackSystem.StopAttackOrderCooldownTimer();

                        if (Mathf.Abs(CurrentCommand.directionalX) > 0f)
                        {
                            Owner.ForceSetFlip(CurrentCommand.directionalX > 0f);
                            IsBlockFlip = true;

                            ApplyCommandBuff(CharacterAttackTypes.Attack, currentOrder);
                            ApplyCommandFV(CharacterAttackTypes.Attack, currentOrder);
                        }

                        IsExecuted = true;

                        ResetHold();
                        ResetCharge();
                        return;
                    }
                }


                // Reached when the attack was refused or neither attack type applied. Reservation
                // is only considered on the ground.
                if (!Owner.collisionController.IsGrounded)
                {
                    return;
                }

                // 장전 대기중인지 확인
                if (Owner.ammoSystem != null && Owner.ammoSystem.CheckReloading(CharacterAttackTypes.Attack))
                {
                    return;
                }


                // 입력한 버튼이 Reserved Attack 으로 사용할 버튼인지와
                // 다음 공격의 시간을 확인해


                if (Owner.attackSystem != null && !Owner.attackSystem.WeaponAttackOrder.CheckMin())
                {
                    // Reserves only when the attack system exists and its order is not at the
                    // minimum.
                    ReserveAttack();
                }
            }
        }

        /// <summary>
        /// Releasing the charge fires the charge attack only when the minimum charge is reached;
        /// otherwise hold and charge are cleared. While holding, a true ExecuteCharge fires the
        /// charge attack and may lock facing. A hold that cannot start while airborne is dropped.
        /// </summary>
        protected void ExecuteCharge()
        {
            if (Owner.chargeSystem == null)
            {
                return;
            }

            if (Owner.chargeSystem.TryCharge())
            {
                if (CurrentCommand.chargeUp)
                {
                    if (Owner.chargeSystem.CheckChargeMinValue())
                    {
                        Owner.chargeSystem.ExecuteChargeUp();
                        ExecuteChargeAttack();

                    }
                    else
                    {
                        ResetHold();
                        ResetCharge();
                    }
                    return;
                }

                if (Owner.chargeSystem.TryChargeStart(CurrentCommand.chargeHold))
                {
                    if (Owner.chargeSystem.ExecuteCharge(CurrentCommand.chargeHold))
                    {
                        ExecuteChargeAttack();

                        if (ForceRefreshFlip())
                        {
                            IsBlockFlip = true;
                        }
                    }
                }
                else if (!Owner.collisionController.IsGrounded)
                {
                    if (CurrentCommand.chargeHold > 0f)
                    {
                        ResetHold();
                        ResetCharge();
                    }
                }
            }
        }

        /// <summary>
        /// Sets facing from horizontal input but does not set IsBlockFlip itself. Only the hold
        /// path in ExecuteCharge locks facing, through ForceRefreshFlip.
        /// </summary>
        protected void ExecuteChargeAttack()
        {
            if (Mathf.Abs(CurrentCommand.directionalX) > 0f)
            {
                Owner.ForceSetFlip(CurrentCommand.directionalX > 0f);
            }

            CancelReservedAttack();
            ResetHold();
        }

        /// <summary>
        /// While the skill uses charge, ExecuteSkillCharge handles it every frame, pressed or not,
        /// and reserved attack, hold and charge are cleared each time. Otherwise a press tries, in
        /// order, to destroy a live skill projectile, cancel the running skill, or start a new one.
        /// </summary>
        protected void ExecuteSkill()
        {
            if (Owner.skillSystem == null)
            {
                return;
            }

            if (Owner.skillSystem.CheckUseCharge())
            {
                ExecuteSkillCharge();

                CancelReservedAttack();
                ResetHold();
                ResetCharge();
                return;
            }

            if (CurrentCommand.skillDown)
            {
                // If a skill projectile was destroyed, the press is used up on that alone.
                if (Owner.projectileTraceSystem.ForceDestroySkillProjectile())
                {
                    return;
                }

                if (Owner.skillSystem.TryCancelSkill())
                {
                    Owner.skillSystem.CancelSkill();
                }
                else if (Owner.skillSystem.TrySkill())
                {
                    ExecuteSkillAttack();

                    CancelReservedAttack();
                    ResetHold();
                    ResetCharge();

                    if (ForceRefreshFlip())
                    {
                        IsBlockFlip = true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order: press, SubWeapon block, cooldown, animator. Mana is then spent
        /// through TryUseManaCost, and if it falls short nothing fires and no state is cleared.
        /// </summary>
        protected void ExecuteSubweapon()
        {
            if (!CurrentCommand.subWeapon)
            {
                return;
            }

            if (Owner.IsBlockedState(BuffState.SubWeapon))
            {
                return;
            }

            // 다음 사용까지 남은 딜레이 시간
            if (Owner.attackSystem.CheckSubWeaponCooldown())
            {
                return;
            }

            if (!Owner.characterAnimator.TrySubWeaponFire())
            {
                return;
            }

            if (TryUseManaCost(CharacterAttackTypes.SubWeapon))
            {
                Owner.characterAnimator.AnimationSubWeaponFire();

                Owner.characterRenderer.SubWeaponRenderer();
                Owner.characterRenderer.StartBlendColor(ColorNames.BlendSubWeapon);

                Owner.ResetAttackOrder();
                
                if (ForceRefreshFlip())
                {
                    IsBlockFlip = true;
                }

                CancelReservedAttack();
                ResetHold();
                ResetCharge();
            }
        }

        /// <summary>
        /// Returns false when the attack type has no attack entity or the mana check fails. The
        /// cost is spent by the separate Use call only after TryUseWithFloatyText succeeds.
        /// </summary>
        protected bool TryUseManaCost(CharacterAttackTypes attackType)
        {
            // 필요한 마나가 충분하지는 않다면 해당 공격을 실행하지 않는다
            AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(attackType);
            if (attackEntity != null)
            {
                int manaCost = attackEntity.GetManaCost();
                if (Owner.MyVital.mana.TryUseWithFloatyText(manaCost))
                {
                    Owner.MyVital.mana.Use(manaCost);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Has no block, cooldown or mana checks. Any subweapon press plays the overdrive start
        /// animation and clears reserved attack, hold and charge.
        /// </summary>
        protected void ExecuteOverDrive()
        {
            if (!CurrentCommand.subWeapon)
            {
                return;
            }

            Owner.characterAnimator.PlayAnimation("OverdriveStart");
            Owner.characterRenderer.SubWeaponRenderer();
            Owner.characterRenderer.StartBlendColor(ColorNames.BlendSubWeapon);

            CancelReservedAttack();
            ResetHold();
            ResetCharge();
        }

        /// <summary>
        /// Needs the press, an unblocked Parrying state, the parrying system's consent and the
        /// animator's, in that order. Here only the animation is started.
        /// </summary>
        protected void ExecuteParrying()
        {
            if (!CurrentCommand.parrying)
            {
                return;
            }

            if (Owner.IsBlockedState(BuffState.Parrying))
            {
                return;
            }

            if (!Owner.parryingSystem.TryParrying())
            {
                return;
            }

            if (!Owner.characterAnimator.TryParry())
            {
                return;
            }

            Owner.characterAnimator.AnimationParrying();

            CancelReservedAttack();
            ResetHold();
            ResetCharge();
        }

        /// <summary>
        /// A manual reload always targets the normal attack's ammo, and needs both the ammo system
        /// and the animator to agree.
        /// </summary>
        protected void ExecuteReload()
        {
            if (!CurrentCommand.reload)
            {
                return;
            }

            if (Owner.ammoSystem == null || !Owner.ammoSystem.TryCommandReload(CharacterAttackTypes.Attack))
            {
                return;
            }

            if (!Owner.characterAnimator.TryReload())
            {
                return;
            }

            Owner.ammoSystem.Reload(CharacterAttackTypes.Attack);
        }

        protected void ExecuteActiveGear()
        {
            if (!CurrentCommand.activeGear)
            {
                return;
            }

            // The gear system both decides whether the active gear can run and runs it.
            if (Owner.gearSystem.TryExecuteActiveGear())
            {
                Owner.gearSystem.ExecuteActiveGear();
            }
        }

        protected void ExecuteHyperCore()
        {
            if (!CurrentCommand.hyperCore)
            {
                return;
            }

            // Without an animator, the hyper core stops before the core system is asked.
            if (Owner.characterAnimator != null)
            {
                if (!Owner.characterAnimator.TryHyperCore())
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (!Owner.coreSystem.TryExecuteHyperCore())
            {
                return;
            }

            Owner.characterAnimator.AnimationHyperCore();
            if (ForceRefreshFlip())
            {
                IsBlockFlip = true;
            }
        }

        /// <summary>
        /// A second reservation while the timer runs keeps the first timer, so it does not extend
        /// the deadline.
        /// </summary>
        protected void ReserveAttack()
        {
            if (m_useReservedAttack)
            {
                m_reservedAttackDown = true;
                StartAutoCancelReservedAttack();
            }
        }

        /// <summary>
        /// Also the auto-cancel callback, so a reservation clears after
        /// m_autoCancelTimeOfReservedAttack seconds unless it is applied first.
        /// </summary>
        protected void CancelReservedAttack()
        {
            if (m_useReservedAttack)
            {
                m_reservedAttackDown = false;
                StopAutoCancelReservedAttack();
            }
        }

        protected void StartAutoCancelReservedAttack()
        {
            if (m_autoCancelCoroutine == null)
            {
                m_autoCancelCoroutine = CoroutineNextTimer(m_autoCancelTimeOfReservedAttack, CancelReservedAttack);
            }
        }

        protected void StopAutoCancelReservedAttack()
        {
            // Nulling the handle lets a later reservation start a fresh timer.
            if (m_autoCancelCoroutine != null)
            {
                StopCoroutine(m_autoCancelCoroutine);
                m_autoCancelCoroutine = null;
            }
        }

        /// <summary>
        /// Replays a pending press as this frame's attackDown. For example, a press refused on one
        /// frame becomes attackDown = true on the next frame with no press, before ExecuteAttack
        /// runs. A real press this frame leaves the reservation pending.
        /// </summary>
        protected void ApplyReservedAttack()
        {
            if (!m_useReservedAttack)
            {
                return;
            }

            // 예약된 공격이 없다
            if (!m_reservedAttackDown)
            {
                return;
            }

            // 이미 입력키가 눌러져 있다면 넘어간다
            if (CurrentCommand.attackDown)
            {
                return;
            }

            CurrentCommand.attackDown = m_reservedAttackDown;
            CancelReservedAttack();
        }

        /// <summary>
        /// The external force velocity is reset only when one of the two named dash force
        /// velocities is applied, so other forces survive a jump.
        /// </summary>
        protected void CancelDash()
        {
            if (Owner.physicsController.CheckAppliedForceVelocity(FVNames.FV_KillDash))
            {
                Owner.physicsController.ResetForceVelocityExtern();
            }
            else
            {
                if (Owner.physicsController.CheckAppliedForceVelocity(FVNames.FV_KillDashAttack))
                {
                    Owner.physicsController.ResetForceVelocityExtern();
                }
            }
        }

        /// <summary>
        /// Fires the skill, faces the input direction if there is one, and applies the skill's
        /// command buff and force velocity at order 0.
        /// </summary>
        protected void ExecuteSkillAttack()
        {
            if (Owner.skillSystem != null)
            {
                Owner.skillSystem.Skill();

                if (Mathf.Abs(CurrentCommand.directionalX) > 0f)
                {
                    Owner.ForceSetFlip(CurrentCommand.directionalX > 0f);
                }

                ApplyCommandBuff(CharacterAttackTypes.Skill, 0);
                ApplyCommandFV(CharacterAttackTypes.Skill, 0);
            }
        }

        /// <summary>
        /// Runs every frame while the skill uses charge. First, a release after charging but before
        /// completion fires the charged skill. Then a hold value that TrySkillChargeValue rejects
        /// resets and cancels the charge.
        /// </summary>
        protected void ExecuteSkillCharge()
        {
            if (CurrentCommand.skillUp &&
                Owner.skillSystem.CheckCharged() &&
                !Owner.skillSystem.CheckChargeCompleted())
            {
                Owner.skillSystem.Unlock();
                ExecuteChargeSkill();
            }

            // 스킬 버튼을 떼면 충전 카운트를 리셋
            if (!Owner.skillSystem.TrySkillChargeValue(CurrentCommand.skillHold))
            {
                Owner.skillSystem.ResetSkillCharge();
                Owner.skillSystem.CancelSkillCharge();

                return;
            }

            // Past this point, charging continues only when not completed, not on cooldown and not
            // locked.
            if (Owner.skillSystem.CheckChargeCompleted())
            {
                return;
            }

            // 스킬 쿨타임 확인
            if (!Owner.skillSystem.TrySkill())
            {
                return;
            }

            // Lock is set below when auto charge fires the skill. While locked, these charging
            // steps are skipped.
            if (Owner.skillSystem.CheckLocked())
            {
                return;
            }

            if (!Owner.skillSystem.CheckCharged())
            {
                // Mana is paid only on a step where the skill is not yet charged, and charging
                // starts only if it can be paid.
                if (Owner.skillSystem.TryUseMana())
                {
                    Owner.skillSystem.UseMana();
                    Owner.skillSystem.SkillCharge(CurrentCommand.skillHold);
                }
            }
            else
            {
                // Once charged, an auto-charged hold locks and fires, a release unlocks and fires,
                // and otherwise charging continues with the max-charge floaty text.
                if (Owner.skillSystem.CheckAutoCharged(CurrentCommand.skillHold))
                {
                    Owner.skillSystem.SpawnChargeMaxFloatyText(CurrentCommand.skillHold);
                    Owner.skillSystem.Lock();
                    ExecuteChargeSkill();
                }
                else if (CurrentCommand.skillUp)
                {
                    Owner.skillSystem.Unlock();
                    ExecuteChargeSkill();
                }
                else
                {
                    Owner.skillSystem.SpawnChargeMaxFloatyText();
                    Owner.skillSystem.SkillCharge(CurrentCommand.skillHold);
                }
            }
        }

        /// <summary>
        /// Unlike ExecuteSkillAttack, this applies no command buff or force velocity.
        /// </summary>
        protected void ExecuteChargeSkill()
        {
            if (Owner.skillSystem != null)
            {
                Owner.skillSystem.ChargeSkill();

                if (Mathf.Abs(CurrentCommand.directionalX) > 0f)
                {
                    Owner.ForceSetFlip(CurrentCommand.directionalX > 0f);
                }
            }
        }
    }
}
