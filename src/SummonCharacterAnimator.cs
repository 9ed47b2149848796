/*
 * Drives animation for summoned characters on top of CharacterAnimator. It randomizes playback
 * speed per instance and routes animation events to the owner's vital, renderer, attack system and
 * FX. On leaving the dash-end, blink, attack, force-jump-end and reload states it advances the
 * owner's pattern system by one step. The turn, move, jump, dash and attack gates refuse while
 * CheckPlayingAllAnimations returns true, so entries added with AddPlayingAnimation can block
 * further actions.
 */
namespace ObmeRix
{
    public class SummonCharacterAnimator : CharacterAnimator
    {
        protected SummonCharacter Summon
        {
            get { return owner as SummonCharacter; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            if (animator != null)
            {
                // Each instance gets a speed between 0.9 and 1.1, so summons built from the same
                // setup drift out of step.
                animator.speed = UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }

        public void UpdateAnimatorAttackDirectionParameter(int index)
        {
            if (UseAttackDirection)
            {
                // The parameter is written only when UseAttackDirection is set.
                UpdateAnimatorParameter("AttackDirection", index);
            }
        }

        protected override void CallAnimationEvent(AnimationEventTypes eventType)
        {
            base.CallAnimationEvent(eventType);

            // The base handling runs first, and then the summon-specific reactions.
            switch (eventType)
            {
                case AnimationEventTypes.Suicide:
                    owner.MyVital.Suicide();
                    break;

                case AnimationEventTypes.AttackReady:
                    SpawnCharacterFX(CharacterFXTypes.AttackReady);
                    owner.characterRenderer.AttackReadyRenderer();
                    break;

                case AnimationEventTypes.Attack:
                    owner.attackSystem.DoAttack();
                    SpawnCharacterFX(CharacterFXTypes.Attack);
                    break;
            }
        }

        /// <summary>
        /// Does not call base, so only the FX and the renderer update run.
        /// </summary>
        protected override void CallAttackReadyAnimationEvent()
        {
            SpawnCharacterFX(CharacterFXTypes.AttackReady);

            if (owner.characterRenderer != null)
            {
                owner.characterRenderer.AttackReadyRenderer();
            }
        }

        protected override void CallDashAnimationEvent()
        {
            base.CallDashAnimationEvent();
            SpawnCharacterFX(CharacterFXTypes.DashIllusion);
        }

        protected void CallBlinkAnimationEvent() { }
        protected void CallForceBlinkAnimationEvent() { }

        /// <summary>
        /// The order from the animation event is passed straight to DoDyingAttack.
        /// </summary>
        protected void CallDyingAniamtionEvent(int order)
        {
            if (owner != null && owner.attackSystem != null)
            {
                owner.attackSystem.DoDyingAttack(order);
            }
        }

        /// <summary>
        /// The empty override suppresses the base flash handling.
        /// </summary>
        protected override void CallFlashAnimationEvent() { }

        protected override void OnAnimatorSpawnStateEnter()
        {
            base.OnAnimatorSpawnStateEnter();
            AddPlayingAnimation(PlayingAnimationStates.Spawn);
        }

        protected override void OnAnimatorSpawnStateExit()
        {
            base.OnAnimatorSpawnStateExit();

            // The countdown begins only once the spawn animation has ended.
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
            // With UseTurnAnimation off, turning is always allowed regardless of other playing
            // animations.
            if (UseTurnAnimation)
            {
                if (CheckPlayingAllAnimations())
                {
                    return false;
                }
            }
            return true;
        }

        public override bool TryMove()
        {
            if (CheckPlayingAllAnimations())
            {
                return false;
            }
            return true;
        }

        public override bool TryJump()
        {
            if (CheckPlayingAllAnimations())
            {
                return false;
            }
            return true;
        }

        public override bool TryDash()
        {
            if (CheckPlayingAllAnimations())
            {
                return false;
            }
            return true;
        }

        public override bool TryAttack()
        {
            if (CheckPlayingAllAnimations())
            {
                return false;
            }
            return true;
        }

        public override bool TryDamage()
        {
            // The base check must pass first. A DamageAnimation block on the owner then vetoes the
            // result.
            if (!base.TryDamage()) { return false; }

            if (owner.IsBlockedState(BuffState.DamageAnimation))
            {
                return false;
            }
            return true;
        }

        public override void AnimatorSpawn()
        {
            base.AnimatorSpawn();
            AnimationSpawn();
        }

        /// <summary>
        /// Does not call base. Only the Dash and SubWeapon entries are removed.
        /// </summary>
        public override void AnimatorDespawn()
        {
            RemovePlayingAnimation(PlayingAnimationStates.Dash);
            RemovePlayingAnimation(PlayingAnimationStates.SubWeapon);
        }

        public override void AnimationTurn()
        {
            if (UseTurnAnimation)
            {
                if (animator != null)
                {
                    animator.UpdateAnimatorTriggerIfExists("Turn");
                }
                AddPlayingAnimation(PlayingAnimationStates.Turn);
            }
        }

        public override void AnimationJump()
        {
            if (animator != null)
            {
                animator.UpdateAnimatorTriggerIfExists("ForceJump");
            }

            if (fxController != null)
            {
                fxController.SpawnFX(CharacterFXTypes.Jump);
            }
            AddPlayingAnimation(PlayingAnimationStates.ForceJump);
        }

        public override void AnimationBlink()
        {
            if (animator != null)
            {
                animator.Play("Blink");

                // Guards against adding a duplicate Blink entry. Nothing is recorded when there is
                // no animator.
                if (!CheckPlayingAnimation(PlayingAnimationStates.Blink))
                {
                    AddPlayingAnimation(PlayingAnimationStates.Blink);
                }
            }
        }

        public override void AnimationChase()
        {
            // Only sets Chase to true; this class never resets it.
            UpdateAnimatorParameter("Chase", true);
        }

        public void AnimationKiting()
        {
            UpdateAnimatorParameter("Kiting", true);
        }

        public override void AnimationDamage()
        {
            base.AnimationDamage();
            RefreshDamageCoreParameter();
        }

        private void RefreshDamageCoreParameter()
        {
            // Core is set to 1 while the ElectricShock buff is active and 0 otherwise, so the
            // damage animation can vary with it.
            if (owner.buffSystem.ContainsKey(BuffNames.ElectricShock))
            {
                UpdateAnimatorParameter("Core", 1f);
            }
            else
            {
                UpdateAnimatorParameter("Core", 0f);
            }
        }

        protected void ProcessNextStep()
        {
            if (owner.patternSystem != null)
            {
                // Advances to the next step first and then runs it. Without a pattern system,
                // finishing a state does nothing.
                owner.patternSystem.NextStep();
                owner.patternSystem.ProcessStep();
            }
        }
    }
}
