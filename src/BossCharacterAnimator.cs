/*
 * Extends the shared character animator for boss characters, where finishing certain animations
 * drives the boss's attack pattern. When the Animator leaves the DashEnd, Flash, Attack,
 * ForceJumpEnd, DownJump or Reload state, the override runs the base exit handler and then
 * ProcessNextStep, which advances the owner's pattern system and runs the new step. Turning,
 * moving, jumping, dashing and attacking are refused while any playing-animation entry exists,
 * instead of using the base class's per-action blocking lists. Spawn and battle-ready transitions
 * also broadcast global boss events. XCharacterAttackAnimation, declared here, is the inspector
 * entry the base animator reads to map attack types to Animator state names.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Timeline;

namespace ObmeRix
{
    /// <summary>
    /// Serializable so arrays of it can be edited in the inspector;
    /// CharacterAnimator.InitializeAnimationNames copies these pairs into its name maps, and the
    /// first entry wins for a repeated attack type.
    /// </summary>
    [Serializable]
    public class XCharacterAttackAnimation
    {
        public CharacterAttackTypes CharacterAttack;
        public string AnimationName;
    }

    public class BossCharacterAnimator : CharacterAnimator
    {
        /// <summary>
        /// The as cast yields null when the owner is not a BossCharacter, so callers of Boss must
        /// allow for null.
        /// </summary>
        protected BossCharacter Boss => owner as BossCharacter;

        /// <summary>
        /// The AttackDirection parameter is written only when UseAttackDirection is set; otherwise
        /// the index is dropped.
        /// </summary>
        public void UpdateAnimatorAttackDirectionParameter(int index)
        {
            if (UseAttackDirection)
            {
                UpdateAnimatorParameter("AttackDirection", index);
            }
        }

        /// <summary>
        /// The base runs first, so its Run FX and its logging for Dash and Rising still happen
        /// before the boss-specific cases below.
        /// </summary>
        protected override void CallAnimationEvent(AnimationEventTypes eventType)
        {
            base.CallAnimationEvent(eventType);

            // Every event other than AttackReady is written to the error log with the hierarchy
            // path, then still handled by the switch.
            if (eventType != AnimationEventTypes.AttackReady)
            {
                Log.Error("CallAnimationEvent: {0}, {1}",
                    eventType,
                    this.GetHierarchyPath());
            }

            switch (eventType)
            {
                case AnimationEventTypes.AttackReady:
                    if (owner.characterRenderer != null)
                    {
                        owner.characterRenderer.AttackReadyRenderer();
                    }
                    break;

                // The attack is fired before the attack FX is spawned, both from the same
                // animation event frame.
                case AnimationEventTypes.Attack:
                    owner.attackSystem.DoAttack();
                    SpawnCharacterFX(CharacterFXTypes.Attack);
                    break;

                case AnimationEventTypes.Dash:
                    SpawnCharacterFX(CharacterFXTypes.DashIllusion);
                    break;

                case AnimationEventTypes.Rising:
                    CallRisingAnimationEvent();
                    break;

                // A Suicide event kills the boss through its vitals rather than by playing a
                // state.
                case AnimationEventTypes.Suicide:
                    owner.MyVital.Suicide();
                    break;
            }
        }

        /// <summary>
        /// Builds a rising force velocity with the owner as both arguments and applies it to the
        /// owner, the same shape as AbilitySystem.SetForceVelocity.
        /// </summary>
        protected void CallRisingAnimationEvent()
        {
            FVInfo fvInfo = new FVInfo();
            fvInfo.SetUp(FVNames.FV_Rising, owner, owner);
            owner.SetForceVelocity(fvInfo);
        }

        #region Override States

        /// <summary>
        /// The Spawn entry is removed as soon as the state is entered, so the boss's Try*
        /// overrides, which refuse while any entry exists, are not held back for the whole spawn
        /// clip.
        /// </summary>
        protected override void OnAnimatorSpawnStateEnter()
        {
            base.OnAnimatorSpawnStateEnter();
            RemovePlayingAnimation(PlayingAnimationStates.Spawn);
        }

        /// <summary>
        /// After the base clears Spawn and notifies the owner, the boss countdown starts, if the
        /// owner has one.
        /// </summary>
        protected override void OnAnimatorSpawnStateExit()
        {
            base.OnAnimatorSpawnStateExit();
            if (owner.countdownSystem != null)
            {
                owner.countdownSystem.StartCountdown();
            }
        }

        /// <summary>
        /// Leaving battle-ready removes the spawn buff, prepares Attack ammo when a reload command
        /// is accepted, and only then broadcasts the battle-ready event with the boss SID.
        /// </summary>
        protected override void OnAnimatorBattleReadyStateExit()
        {
            base.OnAnimatorBattleReadyStateExit();

            if (owner.buffSystem != null)
            {
                owner.buffSystem.Remove(BuffNames.MonsterSpawn);
            }

            if (owner.ammoSystem != null)
            {
                // Spawning the UI ammo, setting its count and starting the one-by-one reload all
                // run only when TryCommandReload accepts the Attack type.
                if (owner.ammoSystem.TryCommandReload(CharacterAttackTypes.Attack))
                {
                    owner.ammoSystem.SpawnUCAmmo(CharacterAttackTypes.Attack);
                    owner.ammoSystem.SetCountUCAmmo(CharacterAttackTypes.Attack);
                    owner.ammoSystem.ReloadOneByOne(CharacterAttackTypes.Attack);
                }
            }

            // Sent last, so listeners see the spawn buff already removed and the ammo already
            // prepared.
            GlobalEvent<SID>.Send(GlobalEventType.BOSS_MONSTER_CHARACTER_BATTLE_READY, owner.SID);
        }

        /// <summary>
        /// This exit and the Flash, Attack, ForceJumpEnd, DownJump and Reload exits below each let
        /// the base clear its entry first, then advance the pattern, so the next step sees the
        /// finished state unmarked.
        /// </summary>
        protected override void OnAnimatorDashEndStateExit()
        {
            base.OnAnimatorDashEndStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorFlashStateExit()
        {
            base.OnAnimatorFlashStateExit();

            if (owner.monsterFlashSystem != null)
            {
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

        protected override void OnAnimatorDownJumpEndStateExit()
        {
            base.OnAnimatorDownJumpEndStateExit();
            ProcessNextStep();
        }

        protected override void OnAnimatorReloadStateExit()
        {
            base.OnAnimatorReloadStateExit();
            ProcessNextStep();
        }

        #endregion Override States

        #region Try

        /// <summary>
        /// With UseTurnAnimation, any playing entry blocks a turn; without it, turning is always
        /// allowed, since no turn state will play.
        /// </summary>
        public override bool TryTurn()
        {
            if (UseTurnAnimation)
            {
                if (this.CheckPlayingAllAnimations())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// TryMove, TryJump, TryDash and TryAttack all refuse while any entry exists, stricter than
        /// the base lists, so a boss never overlaps two tracked animations.
        /// </summary>
        public override bool TryMove()
        {
            if (this.CheckPlayingAllAnimations())
            {
                return false;
            }

            return true;
        }

        public override bool TryJump()
        {
            if (this.CheckPlayingAllAnimations())
            {
                return false;
            }

            return true;
        }

        public override bool TryDash()
        {
            if (this.CheckPlayingAllAnimations())
            {
                return false;
            }

            return true;
        }

        public override bool TryAttack()
        {
            if (this.CheckPlayingAllAnimations())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base damage list is checked first; a buff that blocks the damage-animation state
        /// then also refuses.
        /// </summary>
        public override bool TryDamage()
        {
            if (!base.TryDamage())
            {
                return false;
            }

            if (owner.IsBlockedState(BuffState.DamageAnimation))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Animation 

        /// <summary>
        /// The base plays Spawn and its FX, then the spawn event carries the boss; owner as
        /// BossCharacter gives null for other owners.
        /// </summary>
        public override void AnimationSpawn()
        {
            base.AnimationSpawn();
            GlobalEvent<BossCharacter>.Send(GlobalEventType.BOSS_MONSTER_CHARACTER_SPAWN, this.owner as BossCharacter);
        }

        /// <summary>
        /// Unlike the base, this does not clear every entry or reset parameters; only the Dash and
        /// SubWeapon entries are removed.
        /// </summary>
        public override void AnimatorDespawn()
        {
            RemovePlayingAnimation(PlayingAnimationStates.Dash);
            RemovePlayingAnimation(PlayingAnimationStates.SubWeapon);
        }

        /// <summary>
        /// The Turn entry is added even without an animator; the base Turn exit handler removes it
        /// when the Turn state ends.
        /// </summary>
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

        /// <summary>
        /// Does not call the base, so no jump FX; the ForceJump entry is added only when the
        /// trigger was set, so a controller without that trigger never blocks on it.
        /// </summary>
        public override void AnimationJump()
        {
            if (UseForceJumpAnimation == false)
            {
                return;
            }

            if (animator == null)
            {
                return;
            }

            bool result = animator.UpdateAnimatorTriggerIfExists("ForceJump");
            if (result)
            {
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.ForceJump))
                {
                    AddPlayingAnimation(PlayingAnimationStates.ForceJump);
                }
            }
        }

        /// <summary>
        /// The DownJump entry added here is cleared by the DownJump exit, which for a boss also
        /// advances the pattern.
        /// </summary>
        public override void AnimationDownJump()
        {
            if (animator == null)
            {
                return;
            }

            bool result = animator.UpdateAnimatorTriggerIfExists("DownJump");
            if (result)
            {
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.DownJump))
                {
                    AddPlayingAnimation(PlayingAnimationStates.DownJump);
                }
            }
        }

        /// <summary>
        /// Adds the Flash entry whenever flash animation is enabled; the Flash exit removes it,
        /// starts the flash cooldown and moves the pattern on.
        /// </summary>
        public override void AnimationFlash()
        {
            if (UseFlashAnimation)
            {
                if (animator != null)
                {
                    animator.UpdateAnimatorTriggerIfExists("Flash");
                }
                AddPlayingAnimation(PlayingAnimationStates.Flash);
            }
        }

        /// <summary>
        /// Chase and Kiting only set their bools to true; nothing in this class sets them back to
        /// false.
        /// </summary>
        public override void AnimationChase()
        {
            if (animator != null)
            {
                UpdateAnimatorParameter("Chase", true);
            }
        }

        public void AnimationKiting()
        {
            if (animator != null)
            {
                UpdateAnimatorParameter("Kiting", true);
            }
        }


        /// <summary>
        /// Empty, so calls through this path play no damage state and add no Damage entry for a
        /// boss.
        /// </summary>
        public override void AnimationDamage()
        {
        }

        #endregion Animation 

        /// <summary>
        /// NextStep is called before ProcessStep, so the step that runs is the one after the
        /// animation that just ended; owners without a pattern system skip both.
        /// </summary>
        protected void ProcessNextStep()
        {
            if (owner.patternSystem != null)
            {
                owner.patternSystem.NextStep();
                owner.patternSystem.ProcessStep();
            }
        }
    }
}
