/*
 * Drives a monster's Animator and routes its animation events and state exits to the owner's
 * combat systems. Animation events such as Suicide, AttackReady, Attack, Dash, Blink, Flash and
 * dying call into the owner's vital, attack, blink and flash systems and spawn character FX. When
 * the attack, dash-end, blink, flash, force-jump-end or reload states exit, ProcessNextStep
 * advances the owner's pattern system, so a pattern step moves on only after its animation has
 * finished. The Try* gates return false while CheckPlayingAllAnimations reports a tracked playing
 * animation, and the Animation* starters add states to that tracked set.
 */
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 몬스터 캐릭터 애니메이션 관리자
    /// </summary>
    public class MonsterCharacterAnimator : CharacterAnimator
    {
        /// <summary>
        /// Yields null when owner is not a MonsterCharacter, because the as cast returns null
        /// instead of throwing.
        /// </summary>
        protected MonsterCharacter Monster => owner as MonsterCharacter;

        protected override void OnInit()
        {
            base.OnInit();

            // 애니메이션 속도 약간씩 변화 주기
            if (animator != null)
            {
                // The float overload of Random.Range includes both ends, so each monster gets its
                // own speed from 0.9 to 1.1. At 1.05, for example, clips play 5% faster, which
                // keeps identical monsters out of step.
                animator.speed = Random.Range(0.9f, 1.1f);
            }
        }

        /// <summary>
        /// 에니메이션 상태값 업데이트 : 근접 공격 (0)
        /// </summary>
        public void UpdateAnimatorAttackDirectionParameter(int index)
        {
            // Does nothing when UseAttackDirection is false; otherwise index becomes the
            // AttackDirection parameter.
            if (UseAttackDirection)
            {
                UpdateAnimatorParameter("AttackDirection", index);
            }
        }

        /// <summary>
        /// 애니메이션 이벤트 체크
        /// </summary>
        protected override void CallAnimationEvent(AnimationEventTypes eventType)
        {
            // Base handling runs first for every event type; the switch only adds monster
            // responses, and unlisted types get no extra work.
            base.CallAnimationEvent(eventType);

            switch (eventType)
            {
                case AnimationEventTypes.Suicide:
                    // A Suicide event hands the kill to the owner's vital component.
                    owner.MyVital.Suicide();
                    break;
                case AnimationEventTypes.AttackReady:
                    // Does the same work as CallAttackReadyAnimationEvent: the warning FX first,
                    // then the renderer cue.
                    SpawnCharacterFX(CharacterFXTypes.AttackReady);
                    // As in CallAttackReadyAnimationEvent, characterRenderer is null-checked.
                    if (owner.characterRenderer != null)
                    {
                        owner.characterRenderer.AttackReadyRenderer();
                    }
                    break;
                case AnimationEventTypes.Attack:
                    // The hit is resolved before the attack FX is spawned.
                    owner.attackSystem.DoAttack();
                    SpawnCharacterFX(CharacterFXTypes.Attack);
                    break;
            }
        }

        /// <summary>
        /// 애니메이션 이벤트 : 공격 전조
        /// </summary>
        protected override void CallAttackReadyAnimationEvent()
        {
            // Spawns the warning FX unconditionally; only the renderer cue depends on a renderer
            // being present.
            SpawnCharacterFX(CharacterFXTypes.AttackReady);

            if (owner.characterRenderer != null)
            {
                owner.characterRenderer.AttackReadyRenderer();
            }
        }

        /// <summary>
        /// 애니메이션 이벤트 : 타격 돌진
        /// </summary>
        protected override void CallDashAnimationEvent()
        {
            base.CallDashAnimationEvent();

            // The dash illusion FX follows whatever the base dash event does.
            SpawnCharacterFX(CharacterFXTypes.DashIllusion);
        }

        /// <summary>
        /// 회피
        /// </summary>
        protected void CallBlinkAnimationEvent()
        {
            // Without a blink system the event is ignored.
            if (owner.blinkSystem != null)
            {
                owner.blinkSystem.StartBlink();
            }
        }

        /// <summary>
        /// 회피 (강제)
        /// </summary>
        protected void CallForceBlinkAnimationEvent()
        {
            if (owner.blinkSystem != null)
            {
                owner.blinkSystem.StartBlink();
            }
        }

        /// <summary>
        /// 몬스터 죽음
        /// </summary>
        protected void CallDyingAniamtionEvent(int order)
        {
            // Also guards owner itself; order is passed unchanged to DoDyingAttack.
            if (owner != null && owner.attackSystem != null)
            {
                owner.attackSystem.DoDyingAttack(order);
            }
        }

        protected override void CallFlashAnimationEvent()
        {
            // Short-circuiting means TryFlash runs only when a flash system exists, and StartFlash
            // runs only when TryFlash returns true. The cooldown starts later, on Flash state
            // exit.
            if (owner.monsterFlashSystem != null && owner.monsterFlashSystem.TryFlash())
            {
                owner.monsterFlashSystem.StartFlash();
            }
        }

        protected override void OnAnimatorSpawnStateEnter()
        {
            base.OnAnimatorSpawnStateEnter();
            // Marks Spawn as playing, so the Try* gates refuse movement and attacks during the
            // spawn animation.
            AddPlayingAnimation(PlayingAnimationStates.Spawn);
        }

        protected override void OnAnimatorSpawnStateExit()
        {
            base.OnAnimatorSpawnStateExit();

            // When spawn ends, the MonsterSpawn buff is removed and the countdown starts; each
            // step is skipped if its system is absent.
            if (owner.buffSystem != null)
            {
                owner.buffSystem.Remove(BuffNames.MonsterSpawn);
            }
            if (owner.countdownSystem != null)
            {
                owner.countdownSystem.StartCountdown();
            }
        }

        protected override void OnAnimatorDashStateExit()
        {
            base.OnAnimatorDashStateExit();

            if (owner.attackSystem != null)
            {
                // Ending the dash state stops the dash attack, but the pattern advances only when
                // the DashEnd state exits.
                owner.attackSystem.StopDashAttack();
            }
        }

        protected override void OnAnimatorDashEndStateExit()
        {
            base.OnAnimatorDashEndStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorForceJumpStateExit()
        {
            base.OnAnimatorForceJumpStateExit();

            if (owner.attackSystem != null)
            {
                owner.attackSystem.StopForceJumpAttack();
            }
        }

        protected override void OnAnimatorBlinkStateExit()
        {
            base.OnAnimatorBlinkStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorFlashStateExit()
        {
            base.OnAnimatorFlashStateExit();
            if (owner.monsterFlashSystem != null)
            {
                // The flash cooldown is measured from the end of the flash animation, not from
                // StartFlash.
                owner.monsterFlashSystem.StartFlashCooldown();
            }
            ProcessNextStep();
        }

        protected override void OnAnimatorAttackStateExit()
        {
            base.OnAnimatorAttackStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorForceJumpEndStateExit()
        {
            base.OnAnimatorForceJumpEndStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorReloadStateExit()
        {
            base.OnAnimatorReloadStateExit();
            ProcessNextStep();
        }

        public override bool TryTurn()
        {
            // 에니메이션 중이 아니면, 회전 가능 상태
            if (UseTurnAnimation)
            {
                // With turn animations enabled, turning waits until no tracked animation plays;
                // without them, turning is always allowed.
                return CheckPlayingAllAnimations() == false;
            }
            return true;
        }

        public override bool TryMove()
        {
            // 에니메이션 중이 아니면, 이동 가능 상태
            return CheckPlayingAllAnimations() == false;
        }

        public override bool TryJump()
        {
            // 에니메이션 중이 아니면, 점프 가능 상태
            return CheckPlayingAllAnimations() == false;
        }

        public override bool TryDash()
        {
            // 에니메이션 중이 아니면, 대쉬 가능 상태
            return CheckPlayingAllAnimations() == false;
        }

        public override bool TryAttack()
        {
            // 에니메이션 중이 아니면, 공격 가능 상태
            if (CheckPlayingAllAnimations() == true)
            {
                // Uses the same rule as the other Try* gates: any tracked animation blocks the
                // attack.
                return false;
            }
            return true;
        }

        public override bool TryDamage()
        {
            // The base veto is checked first; then a blocked DamageAnimation state also refuses,
            // so the hit plays no damage animation.
            if (base.TryDamage() == false)
            {
                return false;
            }

            // 데미지 에니메이션이 차단된 상태에서는, 대미지 에니메이션 재생 불가
            if (owner.IsBlockedState(BuffState.DamageAnimation))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 소환 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimatorSpawn()
        {
            base.AnimatorSpawn();
            // Starts the spawn animation after the base spawn setup.
            AnimationSpawn();
        }

        public override void AnimatorDespawn()
        {
            // Clears only the Dash and SubWeapon entries; any other tracked state stays set.
            RemovePlayingAnimation(PlayingAnimationStates.Dash);
            RemovePlayingAnimation(PlayingAnimationStates.SubWeapon);
        }

        /// <summary>
        /// 회전 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimationTurn()
        {
            if (UseTurnAnimation == false)
            {
                return;
            }

            if (animator != null)
            {
                animator.UpdateAnimatorTriggerIfExists("Turn");
            }
            // Turn is tracked even when animator is null, so movement stays gated until the entry
            // is removed.
            AddPlayingAnimation(PlayingAnimationStates.Turn);
        }

        /// <summary>
        /// 강제 점프 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimationJump()
        {
            if (animator != null)
            {
                animator.UpdateAnimatorTriggerIfExists("ForceJump");
            }

            // FX Containers
            if (fxController != null)
            {
                fxController.SpawnFX(CharacterFXTypes.Jump);
            }
            // ForceJump is tracked even if animator or fxController is missing.
            AddPlayingAnimation(PlayingAnimationStates.ForceJump);
        }

        /// <summary>
        /// 점멸 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimationFlash()
        {
            if (UseFlashAnimation)
            {
                // 잠재적 버그 있음. : Flash에니메이션이 연속 사용되면, 애니메이터 오류 발생.
                if (animator != null)
                {
                    animator.UpdateAnimatorTriggerIfExists("Flash");
                }

                // 잠재적 버그 있음. : Flash에니메이션이 연속 사용되면, 애니메이터 오류 발생.
                if (CheckPlayingAnimation(PlayingAnimationStates.Flash) == false)
                {
                    // Keeps a repeated flash from adding a second Flash entry.
                    AddPlayingAnimation(PlayingAnimationStates.Flash);
                }
            }
        }

        /// <summary>
        /// 회피 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimationBlink()
        {
            // 애니메이션 상태값 업데이트
            if (animator != null)
            {
                // Blink jumps straight to the state with Play rather than a trigger, and Blink is
                // tracked only when an animator exists.
                animator.Play("Blink");

                if (CheckPlayingAnimation(PlayingAnimationStates.Blink) == false)
                {
                    AddPlayingAnimation(PlayingAnimationStates.Blink);
                }
            }
        }

        /// <summary>
        /// 추기 에니메이션을 시작합니다.
        /// </summary>
        public override void AnimationChase()
        {
            // Sets Chase to true; no code here sets it back to false.
            UpdateAnimatorParameter("Chase", true);
        }

        /// <summary>
        /// 카이팅 에니메이션을 시작합니다.
        /// </summary>
        public void AnimationKiting()
        {
            // Sets Kiting to true; no code here sets it back to false.
            UpdateAnimatorParameter("Kiting", true);
        }

        public override void AnimationDamage()
        {
            base.AnimationDamage();

            // Refreshes Core after the base damage handling, so it reflects the buffs present at
            // the moment of the hit.
            RefreshDamageCoreParameter();
        }

        private void RefreshDamageCoreParameter()
        {
            // Core is set to 1 while the ElectricShock buff is present and to 0 otherwise, so the
            // damage animation can pick its variant. Without a buff system, Core is 0.
            if (owner.buffSystem != null && owner.buffSystem.ContainsKey(BuffNames.ElectricShock))
            {
                // - 데미지 애니메이션 재생, DamageCore = 1
                UpdateAnimatorParameter("Core", 1f);
                // Returns early so Core is not then overwritten with 0.
                return;
            }

            // - 데미지 애니메이션 재생, DamageCore = 0
            UpdateAnimatorParameter("Core", 0f);
        }

        protected void ProcessNextStep()
        {
            if (owner.patternSystem != null)
            {
                // NextStep advances the pattern before ProcessStep runs the new step. Swapping the
                // calls would rerun the step that just finished. Without a pattern system, nothing
                // happens.
                owner.patternSystem.NextStep();
                owner.patternSystem.ProcessStep();
            }
        }
    }
}
