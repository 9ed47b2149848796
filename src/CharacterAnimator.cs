/*
 * Drives a character's Unity Animator and keeps a set of playing-animation entries that gate what
 * the character may do next. Animation* methods start states by Play or by trigger and often add
 * an entry; the Animator's state enter and exit callbacks, dispatched by state name in
 * OnAnimatorStateEnter and OnAnimatorStateExit, add or remove entries and call into the owner's
 * attack, ability, ammo and vital systems. Try* methods refuse an action while any entry from
 * their own blocking list is present. LateUpdate mirrors physics and collision values into
 * animator parameters, skipping frames where nothing changed. OnInit must run first to bind the
 * owner, Animator and FX controller.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// RequireComponent makes Unity add an Animator alongside this component, so OnInit's
    /// GetComponent normally finds one; the animator null checks still guard every use.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class CharacterAnimator : XBehaviour, IAnimatorStateMachine
    {
        /// <summary>
        /// Used as a set: entries are only ever added with the value true and removed outright, so
        /// presence means playing. The Try* checks, CheckPlayingAllAnimations and the state
        /// callbacks all read or change it.
        /// </summary>
        private Dictionary<PlayingAnimationStates, bool> playingAnimations = new Dictionary<PlayingAnimationStates, bool>();
        /// <summary>
        /// Current attack-type to state-name map that the Animation* methods try before their
        /// built-in state names; ChangeAnimationName and ResetAnimationName edit it at run time.
        /// </summary>
        private Dictionary<CharacterAttackTypes, string> attackAnimationNames = new Dictionary<CharacterAttackTypes, string>();
        /// <summary>
        /// Snapshot of the inspector names taken by InitializeAnimationNames and used only as the
        /// restore source for ResetAnimationName.
        /// </summary>
        private Dictionary<CharacterAttackTypes, string> defaultAttackAnimationNames = new Dictionary<CharacterAttackTypes, string>();

        /// <summary>
        /// Last physics and collision values written to the animator;
        /// CheckChangedPhysicsAnimatorParameters compares live values against them so unchanged
        /// frames write nothing. SpeedX and ForceSpeedX hold absolute values, SpeedY and
        /// ForceSpeedY keep their sign.
        /// </summary>
        private float SpeedX;
        private float SpeedY;
        private float ForceSpeedX;
        private float ForceSpeedY;
        private bool IsGrounded;
        private bool IsLeftCollision;
        private bool IsRightCollision;

        /// <summary>
        /// Played instead of the built-in state by AnimationDie and AnimationSuicide when
        /// UseCustomDieAnimation is set, though a Dying attack-name entry still takes priority in
        /// AnimationDie.
        /// </summary>
        public string CustomDieAnimationName = "Die";

        /// <summary>
        /// Bound in OnInit: owner from the first parent Character, animator and fxController from
        /// this GameObject. fxController may be null, and each FX helper checks it.
        /// </summary>
        protected Character owner;
        protected Animator animator;
        protected CharacterFXController fxController;

        /// <summary>
        /// Inspector list feeding InitializeAnimationNames at each spawn; entries map an attack
        /// type to the state name to play for it.
        /// </summary>
        public XCharacterAttackAnimation[] AttackAnimations;

        public bool IsAttacking;
        /// <summary>
        /// Feature switches: UseAttackDirection, UseTurnAnimation and UseForceJumpAnimation are
        /// read by the boss subclass, UseFlashAnimation by TryFlash and the boss,
        /// UseCustomDieAnimation by the die paths, UseReceiveAnimation by TryReceive and
        /// UseWeaponSkillAnimation by AnimationSkill.
        /// </summary>
        public bool UseAttackDirection;
        public bool UseWeaponSkillAnimation;
        public bool UseTurnAnimation;
        public bool UseFlashAnimation;
        public bool UseForceJumpAnimation;
        public bool UseCustomDieAnimation;
        public bool UseReceiveAnimation;

        /// <summary>
        /// Copy of the last command whose directional values were sent, so UpdateAnimatorParameters
        /// can skip repeats; created in OnInit and reset together with the directional parameters.
        /// </summary>
        private CommandInfo m_animatorCommand;
        /// <summary>
        /// Scratch array that each Try* method replaces with its own blocking list right before
        /// checking; it carries nothing between calls.
        /// </summary>
        private PlayingAnimationStates[] m_animations;

        /// <summary>
        /// 캐릭터의 물리 상태를 애니메이터의 파라미터에 연결시킬 값들을 체크한다.
        /// </summary>
        private bool CheckChangedPhysicsAnimatorParameters()
        {
            // Returns true at the first value that differs from the cache, using exact float
            // comparison. Example: cached SpeedX 3 and velocity.x -3 compare equal because the
            // absolute value is used, so a pure direction flip is not a change.
            if (SpeedX != Mathf.Abs(this.owner.physicsController.Velocity.x))
            {
                return true;
            }
            if (SpeedY != this.owner.physicsController.Velocity.y)
            {
                return true;
            }
            if (ForceSpeedX != Mathf.Abs(this.owner.physicsController.ForceVelocity.x))
            {
                return true;
            }
            if (ForceSpeedY != this.owner.physicsController.ForceVelocity.y)
            {
                return true;
            }
            // Without a collision controller only the four speed values are compared, so collision
            // flags can never count as changed.
            if (this.owner.collisionController == null)
            {
                return false;
            }
            if (IsGrounded != this.owner.collisionController.IsGrounded)
            {
                return true;
            }
            if (IsLeftCollision != this.owner.collisionController.IsLeftCollision)
            {
                return true;
            }
            if (IsRightCollision != this.owner.collisionController.IsRightCollision)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 애니메이터 파라미터 초기화
        /// </summary>
        public void ResetAnimatorParameters()
        {
            // Resets the cached command together with zeroing DirectionalX and DirectionalY,
            // keeping the cache and the animator in step; nothing happens without an animator.
            if (this.animator != null)
            {
                m_animatorCommand.Reset();
                UpdateAnimatorParameter("DirectionalX", 0f);
                UpdateAnimatorParameter("DirectionalY", 0f);
            }
        }

        /// <summary>
        /// 캐릭터의 물리 애니메이터 파라미터를 초기화한다.
        /// </summary>
        public void ResetPhysicsAnimatorParameters()
        {
            if (this.animator == null)
            {
                return;
            }
            // Writes the cached values back rather than zeros, re-syncing an animator whose
            // parameters changed elsewhere with the last physics snapshot.
            this.animator.UpdateAnimatorFloatIfExists("SpeedX", SpeedX);
            this.animator.UpdateAnimatorFloatIfExists("SpeedY", SpeedY);
            this.animator.UpdateAnimatorFloatIfExists("ForceSpeedX", ForceSpeedX);
            this.animator.UpdateAnimatorFloatIfExists("ForceSpeedY", ForceSpeedY);
            this.UpdateAnimatorParameter("IsGrounded", IsGrounded);
            this.UpdateAnimatorParameter("IsLeftCollision", IsLeftCollision);
            this.UpdateAnimatorParameter("IsRightCollision", IsRightCollision);
        }

        /// <summary>
        /// 캐릭터 커맨드에 맞는 애니메이션
        /// </summary>
        public virtual void UpdateAnimatorParameters(CommandInfo command)
        {
            if (this.animator != null)
            {
                // Skips when the command equals the cached one; the clone is stored so later
                // changes to the caller's object do not alter the cache.
                if (m_animatorCommand.Equals(command))
                {
                    return;
                }
                m_animatorCommand = command.Clone();

                this.animator.UpdateAnimatorFloatIfExists("DirectionalX", command.directionalX);
                this.animator.UpdateAnimatorFloatIfExists("DirectionalY", command.directionalY);
            }
        }

        /// <summary>
        /// 애니메이션 만들기 (Bool)
        /// </summary>
        public void UpdateAnimatorParameter(string parameterName, bool parameterValue)
        {
            // Ignores a null animator or an empty name; the float, trigger and priority variants
            // below share this same guard.
            if ((this.animator != null) && !string.IsNullOrEmpty(parameterName))
            {
                this.animator.UpdateAnimatorBoolIfExists(parameterName, parameterValue);
            }
        }

        /// <summary>
        /// 애니메이션 만들기 (float)
        /// </summary>
        public void UpdateAnimatorParameter(string parameterName, float parameterValue)
        {
            if ((this.animator != null) && !string.IsNullOrEmpty(parameterName))
            {
                this.animator.UpdateAnimatorFloatIfExists(parameterName, parameterValue);
            }
        }

        /// <summary>
        /// 애니메이션 만들기(Float) 바꾸는 값이 현재 값보다 크면 바꾼다.
        /// </summary>
        public void UpdateAnimatorParameterWithPriority(string parameterName, float parameterValue)
        {
            if ((this.animator != null) && !string.IsNullOrEmpty(parameterName))
            {
                // Only raises the value, read back from the animator first. Example: current 2 and
                // request 1 leaves 2; request 3 writes 3.
                float oldValue = this.animator.GetFloat(parameterName);
                if (oldValue < parameterValue)
                {
                    this.animator.UpdateAnimatorFloatIfExists(parameterName, parameterValue);
                }
            }
        }

        /// <summary>
        /// 애니메이션 만들기 (Trigger)
        /// </summary>
        public void UpdateAnimatorTriggerParameter(string triggerName)
        {
            if ((this.animator != null) && !string.IsNullOrEmpty(triggerName))
            {
                this.animator.UpdateAnimatorTriggerIfExists(triggerName);
            }
        }

        /// <summary>
        /// 애니메이션 만들기 (AttackOrder)
        /// </summary>
        public void UpdateAnimatorAttackOrderParameter(int order)
        {
            if (this.animator != null)
            {
                // The order goes in as a float parameter; AnimationAttack writes it after starting
                // the state, and AnimationAirAttack always writes 0.
                this.animator.UpdateAnimatorFloatIfExists("AttackOrder", order);
            }
        }

        /// <summary>
        /// 애니메이션 만들기 (SkillOrder)
        /// </summary>
        public void UpdateAnimatorSkillOrderParameter(int order)
        {
            if (this.animator != null)
            {
                LogInfo("애니메이터의 스킬 공격 순서 파라미터를 설정한다. {0}", order);
                this.animator.UpdateAnimatorFloatIfExists("SkillOrder", order);
            }
        }

        /// <summary>
        /// 캐릭터 물리 애니메이션 동작
        /// </summary>
        public virtual void UpdatePhysicsAnimatorParameters()
        {
            // Needs both an animator and a physics controller; LateUpdate calls this every frame
            // while the owner is not despawned.
            if (this.animator == null)
            {
                return;
            }

            if (this.owner.physicsController == null)
            {
                return;
            }

            // Parameters are written only when something changed, and the cache is refreshed
            // afterwards from the same live values.
            if (CheckChangedPhysicsAnimatorParameters())
            {
                this.animator.UpdateAnimatorFloatIfExists("SpeedX", Mathf.Abs(this.owner.physicsController.Velocity.x));
                this.animator.UpdateAnimatorFloatIfExists("SpeedY", this.owner.physicsController.Velocity.y);

                // When no force velocity is applied the animator receives zeros, yet the cache
                // below still stores the raw force velocity, so later change tests compare against
                // that raw value.
                if (this.owner.physicsController.CheckAppliedAnyForceVelocity())
                {
                    this.animator.UpdateAnimatorFloatIfExists("ForceSpeedX", Mathf.Abs(this.owner.physicsController.ForceVelocity.x));
                    this.animator.UpdateAnimatorFloatIfExists("ForceSpeedY", this.owner.physicsController.ForceVelocity.y);
                }
                else
                {
                    this.animator.UpdateAnimatorFloatIfExists("ForceSpeedX", 0.0f);
                    this.animator.UpdateAnimatorFloatIfExists("ForceSpeedY", 0.0f);
                }

                // The collision push and its caching are guarded together. A character with a
                // physics controller and no collision controller keeps its last collision values.
                if (this.owner.collisionController != null)
                {
                    this.UpdateAnimatorParameter("IsGrounded", this.owner.collisionController.IsGrounded);
                    this.UpdateAnimatorParameter("IsLeftCollision", this.owner.collisionController.IsLeftCollision);
                    this.UpdateAnimatorParameter("IsRightCollision", this.owner.collisionController.IsRightCollision);
                    this.IsGrounded = this.owner.collisionController.IsGrounded;
                    this.IsLeftCollision = this.owner.collisionController.IsLeftCollision;
                    this.IsRightCollision = this.owner.collisionController.IsRightCollision;
                }

                this.SpeedX = Mathf.Abs(this.owner.physicsController.Velocity.x);
                this.SpeedY = this.owner.physicsController.Velocity.y;
                this.ForceSpeedX = Mathf.Abs(this.owner.physicsController.ForceVelocity.x);
                this.ForceSpeedY = this.owner.physicsController.ForceVelocity.y;
            }
        }

        /// <summary>
        /// 캐릭터 어빌리티 애니메이션 동작
        /// </summary>
        public void UpdateAnimatorAbilityParameters(bool useWallSliding)
        {
            // AbilitySystem.Initialize sends its UseWallSliding flag here, so the parameter
            // follows the ability setup.
            if (this.animator != null)
            {
                this.UpdateAnimatorParameter("UseWallSliding", useWallSliding);
            }
        }

        /// <summary>
        /// 애니메이터 속도
        /// </summary>
        public void UpdateAnimatorSpeed(float animatorSpeed)
        {
            if (this.animator != null)
            {
                // Animator.speed scales playback of every state at once; ResetAnimatorSpeed puts
                // it back to 1.
                this.animator.speed = animatorSpeed;
            }
        }

        /// <summary>
        /// 애니메이터 속도 초기화
        /// </summary>
        public void ResetAnimatorSpeed()
        {
            if (this.animator != null)
            {
                this.animator.speed = 1.0f;
            }
        }

        /// <summary>
        /// 애니메이터 공격속도
        /// </summary>
        public void UpdateAnimatorAttackSpeedParameter(float attackSpeed)
        {
            if (this.animator != null)
            {
                // Unlike UpdateAnimatorSpeed this only sets the AttackSpeed parameter, leaving
                // overall playback speed alone; its effect depends on how the controller uses it.
                this.animator.UpdateAnimatorFloatIfExists("AttackSpeed", attackSpeed);
            }
        }

        /// <summary>
        /// 애니메이터 이동속도
        /// </summary>
        public void UpdateAnimatorMoveSpeedParameter(float moveSpeed)
        {
            if (this.animator != null)
            {
                this.animator.UpdateAnimatorFloatIfExists("MoveSpeed", moveSpeed);
            }
        }

        /// <summary>
        /// 애니메이터 무기
        /// </summary>
        public void UpdateAnimatorWeaponParameter(int weaponTID)
        {
            if (this.animator != null)
            {
                // Only the last decimal digit of the TID is sent: 1023 becomes 3 and 1030 becomes
                // 0. C# keeps the sign of the remainder, so a negative TID gives a negative value.
                this.animator.UpdateAnimatorFloatIfExists("Weapon", weaponTID % 10);
            }
        }

        /// <summary>
        /// 애니메이터 전투준비
        /// </summary>
        public void UpdateBattleReady(bool value)
        {
            // Goes through the guarded bool overload, so a null animator is ignored; UpdateGroggy
            // below works the same way.
            this.UpdateAnimatorParameter("IsBattleReady", value);
        }

        /// <summary>
        /// 애니메이터 그로기
        /// </summary>
        public void UpdateGroggy(bool value)
        {
            this.UpdateAnimatorParameter("IsGroggy", value);
        }

        /// <summary>
        /// 현재의 애니메이션 상테값이 들어있는지 체크
        /// </summary>
        public bool CheckPlayingAnimation(PlayingAnimationStates animationName)
        {
            // Both the key and a true value are required; since only true is ever stored, this is
            // a presence test.
            return this.playingAnimations.ContainsKey(animationName) && this.playingAnimations[animationName];
        }

        /// <summary>
        /// 배열에 포함된 상태의 애니메이션 상태가 있는지 체크
        /// </summary>
        public bool CheckPlayingAnimations(PlayingAnimationStates[] animationNames)
        {
            // An empty set returns false at once; otherwise true as soon as any listed state is
            // present. An empty list also gives false.
            if (this.playingAnimations.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < animationNames.Length; ++i)
            {
                if (this.playingAnimations.ContainsKey(animationNames[i]) && this.playingAnimations[animationNames[i]])
                {
                    return true;
                }
            }

            return false;
        }

        public void AddPlayingAnimation(PlayingAnimationStates animationName)
        {
            // Adding an entry that is already present is ignored, so repeated calls are harmless;
            // the log reads owner.Name, so owner must be bound.
            if (!this.playingAnimations.ContainsKey(animationName))
            {
                this.playingAnimations.Add(animationName, true);
                LogInfo("{1}, Add PlayingAnimation : {0}. {2}",
                    LogString.ToLogString(this.owner.Name),
                    LogString.ToLogString(animationName),
                    StringGetter.ToSelectString("TRUE"));
            }
        }

        /// <summary>
        /// 현재 재생중인 애니메이션 제거
        /// </summary>
        public void RemovePlayingAnimation(PlayingAnimationStates animationName)
        {
            // Removing an absent entry does nothing and logs nothing.
            if (this.playingAnimations.ContainsKey(animationName))
            {
                this.playingAnimations.Remove(animationName);
                LogInfo("{1}, Remove PlayingAnimation : {0}. {2}",
                    LogString.ToLogString(owner.Name),
                    LogString.ToLogString(animationName),
                    StringGetter.ToErrorString("FALSE"));
            }
        }

        /// <summary>
        /// Drops every entry at once; sleep, spawn, despawn, damage and weapon receive use it to
        /// cancel whatever was gating actions.
        /// </summary>
        public void ClearPlayingAnimation()
        {
            this.playingAnimations.Clear();
        }

        /// <summary>
        /// Animator 상태 변경시 콜백
        /// </summary>
        public virtual void OnAnimatorStateEnter(
            Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Dispatches on the full state name; states without a branch, such as DownJump, are
            // ignored on enter. AttackReady shares the Attack handler, SkillAttackStart and
            // SkillFireStart share the skill attack and skill fire handlers, and SelectCore and
            // GainCore share the core handler.
            if (stateInfo.IsName("WakeUp"))
            {
                this.OnAnimatorWakeUpStateEnter();
            }
            else if (stateInfo.IsName("Sleep"))
            {
                this.OnAnimatorSleepStateEnter();
            }
            else if (stateInfo.IsName("Spawn"))
            {
                this.OnAnimatorSpawnStateEnter();
            }
            else if (stateInfo.IsName("Explosion"))
            {
                this.OnAnimatorExplosionStateEnter();
            }
            else if (stateInfo.IsName("BattleReady"))
            {
                this.OnAnimatorBattleReadyStateEnter();
            }
            else if (stateInfo.IsName("Turn"))
            {
                this.OnAnimatorTurnStateEnter();
            }
            else if (stateInfo.IsName("Crouch"))
            {
                this.OnAnimatorCrouchStateEnter();
            }
            else if (stateInfo.IsName("Landing"))
            {
                this.OnAnimatorLandingStateEnter();
            }
            else if (stateInfo.IsName("WallSliding"))
            {
                this.OnAnimatorWallSlidingStateEnter();
            }
            else if (stateInfo.IsName("AirAttack"))
            {
                this.OnAnimatorAirAttackStateEnter();
            }
            else if (stateInfo.IsName("Attack"))
            {
                this.OnAnimatorAttackStateEnter();
            }
            else if (stateInfo.IsName("AttackReady"))
            {
                this.OnAnimatorAttackStateEnter();
            }
            else if (stateInfo.IsName("SubWeapon"))
            {
                this.OnAnimatorSubWeaponStateEnter();
            }
            else if (stateInfo.IsName("Charge"))
            {
                this.OnAnimatorChargeStateEnter();
            }
            else if (stateInfo.IsName("ChargeAttack"))
            {
                this.OnAnimatorChargeAttackStateEnter();
            }
            else if (stateInfo.IsName("SkillAttackStart"))
            {
                this.OnAnimatorSkillAttackStateEnter();
            }
            else if (stateInfo.IsName("SkillFireStart"))
            {
                this.OnAnimatorSkillFireStateEnter();
            }
            else if (stateInfo.IsName("SkillAttack"))
            {
                this.OnAnimatorSkillAttackStateEnter();
            }
            else if (stateInfo.IsName("SkillFire"))
            {
                this.OnAnimatorSkillFireStateEnter();
            }
            else if (stateInfo.IsName("Skill"))
            {
                this.OnAnimatorSkillStateEnter();
            }
            else if (stateInfo.IsName("Defence"))
            {
                this.OnAnimatorDefenceStateEnter();
            }
            else if (stateInfo.IsName("Damage"))
            {
                this.OnAnimatorDamageStateEnter();
            }
            else if (stateInfo.IsName("Die"))
            {
                this.OnAnimatorDieStateEnter();
            }
            else if (stateInfo.IsName("Suicide"))
            {
                this.OnAnimatorSuicideStateEnter();
            }
            else if (stateInfo.IsName("Receive"))
            {
                this.OnAnimatorReceiveStateEnter();
            }
            else if (stateInfo.IsName("Reload"))
            {
                this.OnAnimatorReloadStateEnter();
            }
            else if (stateInfo.IsName("Barrier"))
            {
                this.OnAnimatorBarrierStateEnter();
            }
            else if (stateInfo.IsName("DiveAttackStart"))
            {
                this.OnAnimatorDiveAttackStartStateEnter();
            }
            else if (stateInfo.IsName("DiveAttack"))
            {
                this.OnAnimatorDiveAttackStateEnter();
            }
            else if (stateInfo.IsName("DiveAttackEnd"))
            {
                this.OnAnimatorDiveAttackEndStateEnter();
            }
            else if (stateInfo.IsName("DashStart"))
            {
                this.OnAnimatorDashStartStateEnter();
            }
            else if (stateInfo.IsName("Dash"))
            {
                this.OnAnimatorDashStateEnter();
            }
            else if (stateInfo.IsName("DashAttack"))
            {
                this.OnAnimatorDashAttackStateEnter();
            }
            else if (stateInfo.IsName("DashEnd"))
            {
                this.OnAnimatorDashEndStateEnter();
            }
            else if (stateInfo.IsName("ForceJumpStart"))
            {
                this.OnAnimatorForceJumpStartStateEnter();
            }
            else if (stateInfo.IsName("ForceJump"))
            {
                this.OnAnimatorForceJumpStateEnter();
            }
            else if (stateInfo.IsName("ForceJumpEnd"))
            {
                this.OnAnimatorForceJumpEndStateEnter();
            }
            else if (stateInfo.IsName("Blink"))
            {
                this.OnAnimatorBlinkStateEnter();
            }
            else if (stateInfo.IsName("Flash"))
            {
                this.OnAnimatorFlashStateEnter();
            }
            else if (stateInfo.IsName("Knockback"))
            {
                this.OnAnimatorKnockbackStateEnter();
            }
            else if (stateInfo.IsName("Parrying"))
            {
                this.OnAnimatorParryStartStateEnter();
            }
            else if (stateInfo.IsName("ParryingSuccess"))
            {
                this.OnAnimatorParryingSuccessStateEnter();
            }
            else if (stateInfo.IsName("ParryingFailure"))
            {
                this.OnAnimatorParryingFailureStateEnter();
            }
            else if (stateInfo.IsName("Equip"))
            {
                this.OnAnimatorEquipStateEnter();
            }
            else if (stateInfo.IsName("SelectCore"))
            {
                this.OnAnimatorCoreStateEnter();
            }
            else if (stateInfo.IsName("GainCore"))
            {
                this.OnAnimatorCoreStateEnter();
            }
        }

        /// <summary>
        /// Animator 상태 종료시 콜백
        /// </summary>
        public virtual void OnAnimatorStateExit(
            Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Exit dispatch differs from enter: Sleep, Landing and AttackReady have no exit
            // branch, SkillAttackEnd and SkillFireEnd end the skill, DashFailed runs the Dash
            // exit, and DownJump runs the DownJump end handler.
            if (stateInfo.IsName("WakeUp"))
            {
                this.OnAnimatorWakeUpStateExit();
            }
            else if (stateInfo.IsName("Spawn"))
            {
                this.OnAnimatorSpawnStateExit();
            }
            else if (stateInfo.IsName("BattleReady"))
            {
                this.OnAnimatorBattleReadyStateExit();
            }
            else if (stateInfo.IsName("Turn"))
            {
                this.OnAnimatorTurnStateExit();
            }
            else if (stateInfo.IsName("Crouch"))
            {
                this.OnAnimatorCrouchStateExit();
            }
            else if (stateInfo.IsName("WallSliding"))
            {
                this.OnAnimatorWallSlidingStateExit();
            }
            else if (stateInfo.IsName("AirAttack"))
            {
                this.OnAnimatorAirAttackStateExit();
            }
            else if (stateInfo.IsName("Attack"))
            {
                this.OnAnimatorAttackStateExit();
            }
            else if (stateInfo.IsName("SubWeapon"))
            {
                this.OnAnimatorSubWeaponStateExit();
            }
            else if (stateInfo.IsName("Charge"))
            {
                this.OnAnimatorChargeStateExit();
            }
            else if (stateInfo.IsName("ChargeAttack"))
            {
                this.OnAnimatorChargeAttackStateExit();
            }
            else if (stateInfo.IsName("SkillAttackEnd"))
            {
                this.OnAnimatorSkillAttackStateExit();
            }
            else if (stateInfo.IsName("SkillFireEnd"))
            {
                this.OnAnimatorSkillFireStateExit();
            }
            else if (stateInfo.IsName("SkillAttack"))
            {
                this.OnAnimatorSkillAttackStateExit();
            }
            else if (stateInfo.IsName("SkillFire"))
            {
                this.OnAnimatorSkillFireStateExit();
            }
            else if (stateInfo.IsName("Skill"))
            {
                this.OnAnimatorSkillStateExit();
            }
            else if (stateInfo.IsName("Defence"))
            {
                this.OnAnimatorDefenceStateExit();
            }
            else if (stateInfo.IsName("Damage"))
            {
                this.OnAnimatorDamageStateExit();
            }
            else if (stateInfo.IsName("Die"))
            {
                this.OnAnimatorDieStateExit();
            }
            else if (stateInfo.IsName("Suicide"))
            {
                this.OnAnimatorSuicideStateExit();
            }
            else if (stateInfo.IsName("Explosion"))
            {
                this.OnAnimatorExplosionStateExit();
            }
            else if (stateInfo.IsName("DashStart"))
            {
                this.OnAnimatorDashStartStateExit();
            }
            else if (stateInfo.IsName("Dash"))
            {
                this.OnAnimatorDashStateExit();
            }
            else if (stateInfo.IsName("DashAttack"))
            {
                this.OnAnimatorDashAttackStateExit();
            }
            else if (stateInfo.IsName("DashEnd"))
            {
                this.OnAnimatorDashEndStateExit();
            }
            else if (stateInfo.IsName("DashFailed"))
            {
                this.OnAnimatorDashStateExit();
            }
            else if (stateInfo.IsName("ForceJumpStart"))
            {
                this.OnAnimatorForceJumpStartStateExit();
            }
            else if (stateInfo.IsName("ForceJump"))
            {
                this.OnAnimatorForceJumpStateExit();
            }
            else if (stateInfo.IsName("ForceJumpEnd"))
            {
                this.OnAnimatorForceJumpEndStateExit();
            }
            else if (stateInfo.IsName("DownJump"))
            {
                this.OnAnimatorDownJumpEndStateExit();
            }
            else if (stateInfo.IsName("Receive"))
            {
                this.OnAnimatorReceiveStateExit();
            }
            else if (stateInfo.IsName("Reload"))
            {
                this.OnAnimatorReloadStateExit();
            }
            else if (stateInfo.IsName("Barrier"))
            {
                this.OnAnimatorBarrierStateExit();
            }
            else if (stateInfo.IsName("DiveAttackStart"))
            {
                this.OnAnimatorDiveAttackStartStateExit();
            }
            else if (stateInfo.IsName("DiveAttack"))
            {
                this.OnAnimatorDiveAttackStateExit();
            }
            else if (stateInfo.IsName("DiveAttackEnd"))
            {
                this.OnAnimatorDiveAttackEndStateExit();
            }
            else if (stateInfo.IsName("Knockback"))
            {
                this.OnAnimatorKnockbackStateExit();
            }
            else if (stateInfo.IsName("Blink"))
            {
                this.OnAnimatorBlinkStateExit();
            }
            else if (stateInfo.IsName("Flash"))
            {
                this.OnAnimatorFlashStateExit();
            }
            else if (stateInfo.IsName("Parrying"))
            {
                this.OnAnimatorParryStartStateExit();
            }
            else if (stateInfo.IsName("ParryingSuccess"))
            {
                this.OnAnimatorParryingSuccessStateExit();
            }
            else if (stateInfo.IsName("ParryingFailure"))
            {
                this.OnAnimatorParryingFailureStateExit();
            }
            else if (stateInfo.IsName("Equip"))
            {
                this.OnAnimatorEquipStateExit();
            }
            else if (stateInfo.IsName("SelectCore"))
            {
                this.OnAnimatorCoreStateExit();
            }
            else if (stateInfo.IsName("GainCore"))
            {
                this.OnAnimatorCoreStateExit();
            }
        }

        // ============================================================================
        // Animation State enters and exits

        /// <summary>
        /// 캐릭터 스폰 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorSpawnStateEnter()
        {
        }

        /// <summary>
        /// 캐릭터 스폰 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorSpawnStateExit()
        {
            // Clears the Spawn entry added by AnimationSpawn, then tells the owner the spawn
            // animation has finished.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Spawn))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Spawn);
            }
            this.owner.OnSpawnAnimation();
        }

        /// <summary>
        /// 캐릭터 피격 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDamageStateEnter()
        {
            // Adds the Damage entry in case the state was reached without AnimationDamage; the
            // exit handler removes it.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Damage))
            {
                AddPlayingAnimation(PlayingAnimationStates.Damage);
            }
        }

        /// <summary>
        /// 캐릭터 피격 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDamageStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Damage))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Damage);
            }
        }

        /// <summary>
        /// 캐릭터 사망 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDieStateEnter()
        {
            // Only forwards to the owner; the Die entry itself is added by AnimationDie.
            if (this.owner != null)
            {
                this.owner.OnAnimatorDieStateEnter();
            }
        }

        /// <summary>
        /// 캐릭터 사망 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDieStateExit()
        {
            // Removes the Die entry, then despawns the owner, so leaving the Die state ends the
            // character.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Die))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Die);
            }

            if (this.owner != null)
            {
                this.owner.Despawn();
            }
        }

        /// <summary>
        /// 캐릭터 근접 자폭 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorSuicideStateEnter()
        {
        }

        /// <summary>
        /// 캐릭터 근접 자폭 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorSuicideStateExit()
        {
            // Same as the die exit: clears the Suicide entry from AnimationSuicide and despawns
            // the owner.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Suicide))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Suicide);
            }
            if (this.owner != null)
            {
                this.owner.Despawn();
            }
        }

        /// <summary>
        /// 캐릭터 폭발 상태 진입
        /// </summary>
        protected virtual void OnAnimatorExplosionStateEnter()
        {
            // Adds the Explosion entry and spawns the start FX; the exit removes it and spawns the
            // end FX, so the two FX bracket the state.
            if (!CheckPlayingAnimation(PlayingAnimationStates.Explosion))
            {
                AddPlayingAnimation(PlayingAnimationStates.Explosion);
            }
            this.SpawnCharacterFX(CharacterFXTypes.ExplosionStart);
        }

        /// <summary>
        /// 캐릭터 폭발 상태 종료
        /// </summary>
        protected virtual void OnAnimatorExplosionStateExit()
        {
            if (CheckPlayingAnimation(PlayingAnimationStates.Explosion))
            {
                RemovePlayingAnimation(PlayingAnimationStates.Explosion);
            }
            this.SpawnCharacterFX(CharacterFXTypes.ExplosionEnd);
        }

        /// <summary>
        /// 슬립 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorSleepStateEnter()
        {
            // Cancels every entry and zeroes the directional parameters, so a sleeping character
            // holds no gating state.
            this.ClearPlayingAnimation();
            this.ResetAnimatorParameters();
        }

        /// <summary>
        /// 각성 애니메이션 진입
        /// </summary>
        protected virtual void OnAnimatorWakeUpStateEnter()
        {
        }

        /// <summary>
        /// 각성 애니메이션 종료
        /// </summary>
        protected virtual void OnAnimatorWakeUpStateExit()
        {
            // Removes the WakeUp entry that blocks TrySpawn and unlocks the input that
            // AnimationWakeUp locked.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.WakeUp))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.WakeUp);
            }

            GameOption.UnlockCharacterInput();
        }

        /// <summary>
        /// 전투준비 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorBattleReadyStateEnter()
        {
            // BattleReady is marked on enter and cleared on exit; the boss subclass does its ammo
            // and event work after the exit clears it.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.BattleReady))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.BattleReady);
            }
        }

        /// <summary>
        /// 전투준비 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorBattleReadyStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.BattleReady))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.BattleReady);
            }
        }

        /// <summary>
        /// 앉기 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorCrouchStateEnter()
        {
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Crouch))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Crouch);
            }
        }

        /// <summary>
        /// 앉기 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorCrouchStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Crouch))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Crouch);
            }
        }

        /// <summary>
        /// 착지 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorLandingStateEnter()
        {
            // Landing only spawns FX; it adds no entry and has no exit handler.
            this.SpawnCharacterFX(CharacterFXTypes.Landing);
        }

        /// <summary>
        /// 벽슬라이딩 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorWallSlidingStateEnter()
        {
        }

        /// <summary>
        /// 벽슬라이딩 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorWallSlidingStateExit()
        {
        }

        /// <summary>
        /// 넉백 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorKnockbackStateEnter()
        {
        }

        /// <summary>
        /// 넉백 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorKnockbackStateExit()
        {
        }

        /// <summary>
        /// 돌기 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorTurnStateEnter()
        {
            // Turn blocks TryDefence while marked; AnimationTurn in the boss subclass may already
            // have added it.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Turn))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Turn);
            }
        }

        /// <summary>
        /// 돌기 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorTurnStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Turn))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Turn);
            }
        }

        /// <summary>
        /// 공중공격 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorAirAttackStateEnter()
        {
            // OnAttackAnimationStart runs only when the AirAttack entry is not already present, so
            // re-entering the state while it is still marked does not restart the attack.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.AirAttack))
            {
                if (this.owner.attackSystem != null)
                {
                    this.owner.attackSystem.OnAttackAnimationStart();
                }
                this.AddPlayingAnimation(PlayingAnimationStates.AirAttack);
            }
        }

        /// <summary>
        /// 공중공격 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorAirAttackStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.AirAttack))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.AirAttack);
            }
        }

        /// <summary>
        /// 일반공격 애니메이션 돌입
        /// </summary>
        protected virtual void OnAnimatorAttackStateEnter()
        {
            // Also reached from the AttackReady state; an AttackReady followed by Attack notifies
            // the attack system once, because the entry added on the first enter stays, as
            // AttackReady has no exit branch, and skips the second.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Attack))
            {
                if (this.owner.attackSystem != null)
                {
                    this.owner.attackSystem.OnAttackAnimationStart();
                }
                this.AddPlayingAnimation(PlayingAnimationStates.Attack);
            }
        }

        /// <summary>
        /// 일반공격 애니메이션 상태 탈출
        /// </summary>
        protected virtual void OnAnimatorAttackStateExit()
        {
            // Removing Attack on exit is what lets TryTurn, TryMove, TryJump and TryAttack pass
            // again.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Attack))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Attack);
            }
        }

        /// <summary>
        /// 보조무기 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorSubWeaponStateEnter()
        {
            // SubWeapon blocks nearly every Try* check until its exit clears it; the boss despawn
            // also removes it.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.SubWeapon))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.SubWeapon);
            }
        }

        /// <summary>
        /// 보조무기 애니메이션 상태 진출
        /// </summary>
        protected virtual void OnAnimatorSubWeaponStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.SubWeapon))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.SubWeapon);
            }
        }

        /// <summary>
        /// 차지상태 애니메이션 진입
        /// </summary>
        protected virtual void OnAnimatorChargeStateEnter()
        {
        }

        /// <summary>
        /// 차지상지 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorChargeStateExit()
        {
        }

        /// <summary>
        /// 차지공격 애니메이션 진입
        /// </summary>
        protected virtual void OnAnimatorChargeAttackStateEnter()
        {
            // AnimationChargeAttack's trailing AnimationResetCharge removes the entry it just
            // added, so this enter handler is what marks ChargeAttack while the state plays.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ChargeAttack))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ChargeAttack);
            }
        }

        /// <summary>
        /// 차지공격 애니메이션 종료
        /// </summary>
        protected virtual void OnAnimatorChargeAttackStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ChargeAttack))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ChargeAttack);
            }
        }

        /// <summary>
        /// 스킬공격 애니메이션 진입
        /// </summary>
        protected virtual void OnAnimatorSkillAttackStateEnter()
        {
            // Skill attack and skill fire states all map onto the single Skill entry, so ending
            // either one clears it for both.
            this.OnAnimatorSkillStateEnter();
        }

        /// <summary>
        /// 스킬공격 애니메이션 종료
        /// </summary>
        protected virtual void OnAnimatorSkillAttackStateExit()
        {
            this.OnAnimatorSkillStateExit();
        }

        /// <summary>
        /// 스킬사격 애니메이션 진입
        /// </summary>        
        protected virtual void OnAnimatorSkillFireStateEnter()
        {
            this.OnAnimatorSkillStateEnter();
        }

        /// <summary>
        /// 스킬사격 애니메이션 종료
        /// </summary>
        protected virtual void OnAnimatorSkillFireStateExit()
        {
            this.OnAnimatorSkillStateExit();
        }

        /// <summary>
        /// 스킬공격 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorSkillStateEnter()
        {
            // Skill blocks turn, move, jump, dash, attack, charge and every skill-type check while
            // marked.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Skill))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Skill);
            }
        }

        /// <summary>
        /// 스킬공격 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorSkillStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Skill))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Skill);
            }
        }

        /// <summary>
        /// 스킬차지공격 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorChargeSkillStateEnter()
        {
            // The ChargeSkill entry is also added by AnimationChargeSkill; it blocks turn, dash,
            // jump, attack, charge and the skill checks.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ChargeSkill))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ChargeSkill);
            }
        }

        /// <summary>
        /// 스킬차지공격 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorChargeSkillStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ChargeSkill))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ChargeSkill);
            }
        }

        /// <summary>
        /// 받기 애니메이션 상태 돌입
        /// </summary>
        protected virtual void OnAnimatorReceiveStateEnter()
        {
        }

        /// <summary>
        /// 받기 애니메이션 상태 탈출
        /// </summary>
        protected virtual void OnAnimatorReceiveStateExit()
        {
            // Clears the Receive entry that AnimationReceiveWeapon adds; the enter handler does
            // nothing.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Receive))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Receive);
            }
        }

        /// <summary>
        /// 패리 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorParryStartStateEnter()
        {
            // ParryingStart blocks turning, moving, dashing, jumping, attacking and damage while
            // marked.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ParryingStart))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ParryingStart);
            }
        }

        /// <summary>
        /// 패리 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorParryStartStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ParryingStart))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ParryingStart);
            }
        }

        /// <summary>
        /// 패리성공 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorParryingSuccessStateEnter()
        {
            // Success and failure entries block moving, attacking, charging and damage, but not
            // turning or jumping.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ParryingSuccess))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ParryingSuccess);
            }
        }

        /// <summary>
        /// 패리성공 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorParryingSuccessStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ParryingSuccess))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ParryingSuccess);
            }
        }

        /// <summary>
        /// 패리실패 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorParryingFailureStateEnter()
        {
            // Marked on enter and cleared on exit, like the success state above.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ParryingFailure))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ParryingFailure);
            }
        }

        /// <summary>
        /// 패리실패 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorParryingFailureStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ParryingFailure))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ParryingFailure);
            }
        }

        /// <summary>
        /// 낙하공격 준비 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDiveAttackStartStateEnter()
        {
        }

        /// <summary>
        /// 낙하공격 준비 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDiveAttackStartStateExit()
        {
        }

        /// <summary>
        /// 낙하공격 반복 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDiveAttackStateEnter()
        {
        }

        /// <summary>
        /// 낙하공격 반복 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDiveAttackStateExit()
        {
        }

        /// <summary>
        /// 낙하공격 종료 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDiveAttackEndStateEnter()
        {
        }

        /// <summary>
        /// 낙하공격 종료 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDiveAttackEndStateExit()
        {
            // The DiveAttack entry added by AnimationDiveAttack lasts through the start, loop and
            // end states and is cleared only here.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.DiveAttack))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.DiveAttack);
            }
        }

        /// <summary>
        /// 재장전 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorReloadStateEnter()
        {
            // Reload enter only spawns FX; the Reload entry comes from AnimationReload when its
            // trigger was set.
            this.SpawnCharacterFX(CharacterFXTypes.Reload);
        }

        /// <summary>
        /// 재장전 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorReloadStateExit()
        {
            // Clearing Reload lets TryReload pass again.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Reload))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Reload);
            }
        }

        /// <summary>
        /// 보호막 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorBarrierStateEnter()
        {
        }

        /// <summary>
        /// 보호막 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorBarrierStateExit()
        {
            // Clears the entry AnimationBarrier adds when the Barrier trigger was set; a barrier
            // played directly adds none.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Barrier))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Barrier);
            }
        }

        /// <summary>
        /// 핵심장비획득 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorCoreStateEnter()
        {
            // Shared by the SelectCore and GainCore states; Core blocks turning, moving and
            // jumping while marked.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Core))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Core);
            }
        }

        /// <summary>
        /// 핵심장비획득 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorCoreStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Core))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Core);
            }
        }

        /// <summary>
        /// 핵심장비 발동 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorActiveCoreStateEnter()
        {
            // ActiveCore is the only entry that blocks TryReceive.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ActiveCore))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ActiveCore);
            }
        }

        /// <summary>
        /// 핵심장비 발동 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorActiveCoreStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ActiveCore))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ActiveCore);
            }
        }

        /// <summary>
        /// 돌진시작 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDashStartStateEnter()
        {
            // DashStart, Dash and DashEnd each block TryAttack and TryCharge while marked.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.DashStart))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.DashStart);
            }
        }

        /// <summary>
        /// 돌진시작 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDashStartStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.DashStart))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.DashStart);
            }
        }

        /// <summary>
        /// 돌진 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDashStateEnter()
        {
            // Dash also blocks TryDefence; the boss despawn removes it directly.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Dash))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Dash);
            }
        }

        /// <summary>
        /// 돌진 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDashStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Dash))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Dash);
            }
        }

        /// <summary>
        /// 돌진 몸통박치기 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDashEndStateEnter()
        {
            // Marks DashEnd and stops the dash attack as soon as the end state begins.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.DashEnd))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.DashEnd);
            }

            if (this.owner.attackSystem != null)
            {
                this.owner.attackSystem.StopDashAttack();
            }
        }

        /// <summary>
        /// 돌진 몸통박치기 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDashEndStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.DashEnd))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.DashEnd);
            }
        }

        /// <summary>
        /// 돌진 공격 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDashAttackStateEnter()
        {
            // DashAttack shares the Dash entry, so leaving either state clears the mark for both.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Dash))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Dash);
            }
        }

        /// <summary>
        /// 돌진 공격 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDashAttackStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Dash))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Dash);
            }
        }

        /// <summary>
        /// 플래쉬 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorFlashStateEnter()
        {
        }

        /// <summary>
        /// 플래쉬 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorFlashStateExit()
        {
            // Flash is marked by the boss AnimationFlash and cleared here, which also lets damage
            // through again.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Flash))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Flash);
            }
        }

        /// <summary>
        /// 블링크 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorBlinkStateEnter()
        {
        }

        /// <summary>
        /// 블링크 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorBlinkStateExit()
        {
            // Blink blocks TryDamage while marked.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Blink))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Blink);
            }
        }

        /// <summary>
        /// 강제점프 시작 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorForceJumpStartStateEnter()
        {
            // ForceJumpStart is tracked but appears in no Try* blocking list here;
            // CheckPlayingAllAnimations still sees it.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ForceJumpStart))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ForceJumpStart);
            }
        }

        /// <summary>
        /// 강제점프 시작 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorForceJumpStartStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ForceJumpStart))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ForceJumpStart);
            }
        }

        /// <summary>
        /// 강제점프 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorForceJumpStateEnter()
        {
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ForceJump))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ForceJump);
            }
        }

        /// <summary>
        /// 강제점프 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorForceJumpStateExit()
        {
            // StopForceJumpAttack is called both here and on ForceJumpEnd enter, so the attack
            // system gets two stop calls in a ForceJump to ForceJumpEnd sequence.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ForceJump))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ForceJump);
            }

            if (this.owner.attackSystem != null)
            {
                this.owner.attackSystem.StopForceJumpAttack();
            }
        }

        /// <summary>
        /// 강제점프 종료 애니메이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorForceJumpEndStateEnter()
        {
            // Marks ForceJumpEnd and stops the force-jump attack as the end state begins.
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.ForceJumpEnd))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.ForceJumpEnd);
            }

            if (this.owner.attackSystem != null)
            {
                this.owner.attackSystem.StopForceJumpAttack();
            }
        }

        /// <summary>
        /// 강제점프 종료 애니메이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorForceJumpEndStateExit()
        {
            if (this.CheckPlayingAnimation(PlayingAnimationStates.ForceJumpEnd))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ForceJumpEnd);
            }
        }
        /// <summary>
        /// 낙하
        /// </summary>
        protected virtual void OnAnimatorDownJumpEndStateExit()
        {
            // Reached from the exit of the state named DownJump, not from an end state.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.DownJump))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.DownJump);
            }
        }

        /// <summary>
        /// 무기 장착 모션 애니모이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorEquipStateEnter()
        {
        }

        /// <summary>
        /// 무기 장착 모션 애니모이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorEquipStateExit()
        {
        }

        /// <summary>
        /// 방어 애니모이션 상태 진입
        /// </summary>
        protected virtual void OnAnimatorDefenceStateEnter()
        {
        }

        /// <summary>
        /// 방어 애니모이션 상태 종료
        /// </summary>
        protected virtual void OnAnimatorDefenceStateExit()
        {
            // Clears the entry added by AnimationDefence.
            if (this.CheckPlayingAnimation(PlayingAnimationStates.Defence))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Defence);
            }
        }

        /// <summary>
        /// Binds owner, animator and fxController and creates the command cache; most other members
        /// dereference owner or m_animatorCommand, so they need this to have run.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            this.owner = this.FindFirstParentCompnent<Character>();
            this.animator = this.GetComponent<Animator>();
            this.fxController = this.GetComponent<CharacterFXController>();
            m_animatorCommand = new CommandInfo();
        }

        /// <summary>
        /// LateUpdate runs after every Update in the frame, so the physics values mirrored here are
        /// that frame's final ones.
        /// </summary>
        protected void LateUpdate()
        {
            // 캐릭터 사망 상태가 아닐 때만 애니메이션을 갱신한다.
            if (isStarted && !owner.IsDespawned)
            {
                UpdatePhysicsAnimatorParameters();
            }
        }

        /// <summary>
        /// Clears entries, zeroes directional parameters and loads the inspector attack names;
        /// names changed through ChangeAnimationName survive because InitializeAnimationNames only
        /// adds missing keys.
        /// </summary>
        public virtual void AnimatorSpawn()
        {
            this.ClearPlayingAnimation();
            this.ResetAnimatorParameters();
            this.InitializeAnimationNames();
        }

        /// <summary>
        /// Clears entries and directional parameters but leaves the attack-name maps as they are.
        /// </summary>
        public virtual void AnimatorDespawn()
        {
            this.ClearPlayingAnimation();
            this.ResetAnimatorParameters();
        }

        /// <summary>
        /// True while any entry exists, regardless of which; the strictest gate, used by TryFlash,
        /// TryBlink, TryParry and the boss overrides.
        /// </summary>
        public virtual bool CheckPlayingAllAnimations()
        {
            return playingAnimations.Count > 0;
        }

        /// <summary>
        /// 진행중인 패링 중지
        /// </summary>
        private void StopParrying()
        {
            if (this.owner.parryingSystem != null)
            {
                this.owner.parryingSystem.StopContinuousParrying();
            }
        }
        /// <summary>
        /// 진행하는 낙하 공격 중지
        /// </summary>
        private void StopDiveAttack()
        {
            if (this.owner.abilitySystem != null)
            {
                this.owner.abilitySystem.ResetDiveAttack();
            }
        }

        /// <summary>
        /// Sets the current order before DoAttack so the attack system acts on the order this event
        /// carries.
        /// </summary>
        protected virtual void OnAttackAnimationEvent(int order)
        {
            owner.attackSystem.SetCurrentAttackOrder(order);
            owner.attackSystem.DoAttack(order);
        }

        /// <summary>
        /// Forwards the order to StopAttack; reached from CallStopAttackAnimationEvent.
        /// </summary>
        protected virtual void OnStopAttackAnimation(int order)
        {
            this.owner.attackSystem.StopAttack(order);
        }

        /// <summary>
        /// Handles only Run here, by spawning run FX; Dash, DashAttack, DashFire and Rising are
        /// logged as errors with the hierarchy path, and the boss subclass calls this first and
        /// then handles Dash and Rising itself.
        /// </summary>
        protected virtual void CallAnimationEvent(AnimationEventTypes eventType)
        {
            switch (eventType)
            {
                case AnimationEventTypes.Run:
                    this.SpawnCharacterFX(CharacterFXTypes.Run);
                    break;
                case AnimationEventTypes.Dash:
                    Log.Error("CallAnimationEvent [Dash] {0}", this.GetHierarchyPath());
                    break;
                case AnimationEventTypes.DashAttack:
                    Log.Error("CallAnimationEvent [DashAttack] {0}", this.GetHierarchyPath());
                    break;
                case AnimationEventTypes.DashFire:
                    Log.Error("CallAnimationEvent [DashFire] {0}", this.GetHierarchyPath());
                    break;
                case AnimationEventTypes.Rising:
                    Log.Error("CallAnimationEvent [Rising] {0}", this.GetHierarchyPath());
                    break;
            }
        }

        /// <summary>
        /// 스폰턴의 몬스터 등장 애니메이션
        /// </summary>
        protected virtual void CallSpawnAnimationEvent()
        {

        }

        /// <summary>
        /// 일반공격 이벤트 처리
        /// </summary>
        protected virtual void CallAttackReadyAnimationEvent()
        {

        }

        /// <summary>
        /// 공중공격 이벤트 처리
        /// </summary>
        protected virtual void CallAirAttackAnimationEvent(int order)
        {
            // The order from the clip goes straight to DoAirAttack without setting the current
            // attack order first.
            LogInfo("공중공격 애니메이션 이벤트 호출. order: {0}", order);
            owner.attackSystem.DoAirAttack(order);
        }

        /// <summary>
        /// 일반공격 이벤트 처리
        /// </summary>
        protected virtual void CallAttackAnimationEvent(int order)
        {
            LogInfo("일반공격 애니메이션 이벤트 호출");

            // Delegates to OnAttackAnimationEvent, so subclasses can change either the event or
            // the attack step.
            this.OnAttackAnimationEvent(order);
        }

        /// <summary>
        /// 일반공격 이벤트 처리
        /// </summary>
        protected virtual void CallStopAttackAnimationEvent(int order)
        {
            LogInfo("일반공격 애니메이션 정지 이벤트 호출");
            this.OnStopAttackAnimation(order);
        }

        /// <summary>
        /// 차지공격 이벤트 처리
        /// </summary>
        protected virtual void CallChargeAttackAnimationEvent()
        {
            LogInfo("차지공격 애니메이션 이벤트 호출");
            // Guards owner and attackSystem, so a character without an attack system ignores the
            // event.
            if ((owner != null) && (owner.attackSystem != null))
            {
                owner.attackSystem.DoChargeAttack();
            }
        }

        /// <summary>
        /// 차지공격 이벤트 처리
        /// </summary>
        protected virtual void CallChargeMaxAttackAnimationEvent()
        {
            LogInfo("차지완료 공격 애니메이션 이벤트 호출");
            if ((owner != null) && (owner.attackSystem != null))
            {
                owner.attackSystem.DoChargeMaxAttack();
            }
        }

        /// <summary>
        /// 스킬공격 이벤트 처리
        /// </summary>
        protected virtual void CallSkillAnimationEvent(int order)
        {
            LogInfo("스킬공격 애니메이션 이벤트 호출. {0}", order);
        }

        /// <summary>
        /// 재장전 이벤트 처리
        /// </summary>
        protected virtual void CallReloadAnimationEvent(int useAnimation)
        {
            LogInfo("재장전 애니메이션 이벤트 호출");
            // Refills Attack-type ammo in one step; CallReloadOnceAnimationEvent instead refills
            // one UI slot by index.
            if ((owner.ammoSystem != null))
            {
                owner.ammoSystem.ReloadAtOnce(CharacterAttackTypes.Attack);
            }
        }

        protected virtual void CallReloadOnceAnimationEvent(int index)
        {
            LogInfo("재장전 애니메이션 이벤트 호출. {0}", index);
            if ((owner.ammoSystem != null))
            {
                // The clip's index picks which UI ammo slot is refilled.
                owner.ammoSystem.ReloadOnlyOneUIAmmo(CharacterAttackTypes.Attack, index);
            }
        }

        /// <summary>
        /// 보조무기공격 이벤트 처리
        /// </summary>
        protected virtual void CallSubWeaponAnimationEvent()
        {
            LogInfo("보조무기 애니메이션 이벤트 호출");
        }

        /// <summary>
        /// 패리 이벤트 처리
        /// </summary>
        protected virtual void CallParryingAniamtionEvent()
        {

        }

        /// <summary>
        /// 돌진 이벤트 처리
        /// </summary>
        protected virtual void CallDashAnimationEvent()
        {
            LogInfo("대시 애니메이션 이벤트 호출");
            // DoDash runs before ApplyDash; owner, ability system and Dash are all checked, so a
            // character without a dash ignores the event.
            if ((owner != null) && (owner.abilitySystem != null) && (owner.abilitySystem.Dash != null))
            {
                owner.abilitySystem.Dash.DoDash();
                owner.abilitySystem.Dash.ApplyDash();
            }
        }

        /// <summary>
        /// 돌진 공격 이벤트 처리
        /// </summary>
        protected virtual void CallDashAttackAnimationEvent(int order)
        {
            LogInfo("대시공격 애니메이션 이벤트 호출");
            if (owner != null)
            {
                if (owner.attackSystem != null)
                {
                    // The attack entity for this order is activated only if the attack system has
                    // one; the dash attack FX spawns either way when an FX controller exists.
                    var dashEntity = owner.attackSystem.GetAttackEntity(CharacterAttackTypes.DashAttack, order);
                    if (dashEntity != null)
                    {
                        dashEntity.Activate();
                    }
                }

                if (fxController != null)
                {
                    fxController.SpawnFX(CharacterFXTypes.DashAttack);
                }
            }
        }

        /// <summary>
        /// 돌진 공격 이벤트 처리
        /// </summary>
        protected virtual void CallDashRollbackAnimationEvent()
        {
            LogInfo("대시공격 복귀 애니메이션 이벤트 호출");
            if ((owner != null) && (owner.abilitySystem != null))
            {
                // Mirrors the dash event with DoDashRollback then ApplyDashRollback.
                owner.abilitySystem.Dash.DoDashRollback();
                owner.abilitySystem.Dash.ApplyDashRollback();
            }
        }

        /// <summary>
        /// 플래쉬 이벤트 처리
        /// </summary>
        protected virtual void CallFlashAnimationEvent()
        {
        }

        /// <summary>
        /// 강제 점프 이벤트처리 
        /// </summary>
        protected virtual void CallForceJumpAnimationEvent()
        {
            // Assumes the owner has an ability system with a ForceJump component; jump FX spawns
            // after the jump is applied.
            owner.abilitySystem.ForceJump.DoForceJump();
            this.SpawnCharacterFX(CharacterFXTypes.Jump);
        }

        /// <summary>
        /// 강제 공격 이벤트처리 
        /// </summary>
        protected virtual void CallForceJumpAttackAnimationEvent()
        {
            // Assumes the owner has an attack system.
            this.owner.attackSystem.DoForceJumpAttack();
        }

        /// <summary>
        /// 자신을 무적 처리한다.
        /// </summary>
        protected virtual void CallImmunityAnimationEvent()
        {
            // Turns immunity on; the clip must also fire the release event, since nothing else in
            // this class turns it off.
            owner.MyVital.SetImmunity(true);
        }

        /// <summary>
        /// 무적 처리를 해제한다.
        /// </summary>
        protected virtual void CallReleaseImmunityAnimationEvent()
        {
            owner.MyVital.SetImmunity(false);
        }

        /// <summary>
        /// 탄창 출력 이벤트
        /// </summary>
        protected virtual void CallAmmoVisibleAnimationEvent()
        {
            // Visible and invisible events only touch Attack-type ammo and are skipped without an
            // ammo system.
            if ((owner.ammoSystem != null))
            {
                owner.ammoSystem.VisibleUCAmmo(CharacterAttackTypes.Attack);
            }
        }

        /// <summary>
        /// 탄창 비활성화 이벤트
        /// </summary>
        protected virtual void CallAmmoInvisibleAnimationEvent()
        {
            if ((owner.ammoSystem != null))
            {
                owner.ammoSystem.InvisibleUCAmmo(CharacterAttackTypes.Attack);
            }
        }

        /// <summary>
        /// 핵심장비 발동
        /// </summary>
        protected virtual void CallActiveCoreAnimationEvent(int order)
        {

        }

        /// <summary>
        /// Only an active WakeUp blocks spawning.
        /// </summary>
        public virtual bool TrySpawn()
        {
            if ((this.CheckPlayingAnimation(PlayingAnimationStates.WakeUp)))
            {
                return false;
            }
            return true;
        }

        public virtual bool TryTurn()
        {
            // Blocked by spawn, death, attacks, sub-weapon, charging, skills, core, receive, parry
            // start and damage; dash and turn states do not block a turn.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Attack,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Core,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Damage};
            if (this.CheckPlayingAnimations(m_animations))
            {
                return false;
            }
            return true;
        }

        public virtual bool TryMove()
        {
            // Unlike TryTurn, damage does not block moving, but charge attack and all three parry
            // states do.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Attack,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingFailure,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.Core,
                PlayingAnimationStates.Receive};
            if (this.CheckPlayingAnimations(m_animations))
            {
                return false;
            }
            return true;
        }

        public virtual bool TryDash()
        {
            // Normal attacks and charging do not block a dash, but charge attacks, skills, parry
            // start and damage do.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Damage};
            if (this.CheckPlayingAnimations(m_animations))
            {
                return false;
            }
            return true;
        }

        public virtual bool TryJump()
        {
            // Same blocking list as TryTurn.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Attack,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Core,
                PlayingAnimationStates.Damage};
            if (this.CheckPlayingAnimations(m_animations))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs UseFlashAnimation and no entries at all.
        /// </summary>
        public virtual bool TryFlash()
        {
            if (UseFlashAnimation)
            {
                if (CheckPlayingAllAnimations() == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any entry blocks a blink.
        /// </summary>
        public virtual bool TryBlink()
        {
            if (CheckPlayingAllAnimations() == false)
            {
                return true;
            }
            return false;
        }

        public virtual bool TryReload()
        {
            // An active reload blocks another; attacks, skills and dashes do not block reloading.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Reload,
                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Receive};
            if (this.CheckPlayingAnimations(m_animations))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 캐릭터가 공격을 할 수 있는지 체크
        /// (일반 공격, 차지 후 릴리즈, 공중 공격 포함)
        /// </summary>
        public virtual bool TryAttack()
        {
            // The widest list of the attack checks, including every dash and parry stage, so an
            // attack cannot start mid-dash or mid-parry.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Attack,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.DashStart,
                PlayingAnimationStates.Dash,
                PlayingAnimationStates.DashEnd,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.ParryingFailure,
                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Receive
            };
            if (CheckPlayingAnimations(m_animations))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 캐릭터가 차지 공격 상태가 될 수 있는지 체크
        /// </summary>
        public bool TryCharge()
        {
            // Same as TryAttack minus Attack, Charge and ChargeAttack, so charging can begin
            // during a normal attack.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.DashStart,
                PlayingAnimationStates.Dash,
                PlayingAnimationStates.DashEnd,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.ParryingFailure,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.Damage};
            if (CheckPlayingAnimations(m_animations)) return false;
            return true;
        }

        /// <summary>
        /// 캐릭터가 스킬 공격을 할 수 있는지 체크
        /// </summary>
        public bool TrySkill()
        {
            // TrySkill, TryChargeSkill and TrySubWeaponFire use the same list, so none of them can
            // start during another.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Damage};
            if (CheckPlayingAnimations(m_animations)) return false;
            return true;
        }

        /// <summary>
        /// 캐릭터가 차지스킬 공격을 할 수 있는지 체크
        /// </summary>
        public bool TryChargeSkill()
        {
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Damage};
            if (CheckPlayingAnimations(m_animations)) return false;
            return true;
        }

        /// <summary>
        /// 캐릭터가 보조무기 공격을 할 수 있는지 체크
        /// </summary>
        public bool TrySubWeaponFire()
        {
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Damage};
            if (CheckPlayingAnimations(m_animations)) return false;
            return true;
        }

        /// <summary>
        /// 캐릭터가 받기 모션으로 진입할 수 있는지 체크
        /// </summary>
        public virtual bool TryReceive()
        {
            // When receive animation is disabled this is always false; otherwise only an active
            // core blocks it.
            if (UseReceiveAnimation)
            {
                m_animations = new PlayingAnimationStates[]{
                    PlayingAnimationStates.ActiveCore
                };
                if (CheckPlayingAnimations(m_animations)) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 캐릭터가 패리 공격을 할 수 있는지 체크
        /// (공중 공격 포함)
        /// </summary>
        public virtual bool TryParry()
        {
            // Any entry blocks parrying.
            if (CheckPlayingAllAnimations()) return false;
            return true;
        }

        public virtual bool TryDiveAttack()
        {
            // Only airborne is checked here; entries do not block, and AbilitySystem.TryDiveAttack
            // adds the data and mana checks.
            if (owner.collisionController.IsGrounded)
                return false;

            return true;
        }

        public virtual bool TryDefence()
        {
            // Dash, attack and turn block defence; skills and charging do not.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Dash,
                PlayingAnimationStates.Attack,
            PlayingAnimationStates.Turn,
            PlayingAnimationStates.Receive,
            PlayingAnimationStates.Damage};
            if (CheckPlayingAnimations(m_animations))
                return false;
            return true;
        }

        public virtual bool TryDamage()
        {
            // Damage does not interrupt spawn, death, an active damage or knockback, parrying,
            // flash, blink or receive; AnimationDamage relies on this check.
            m_animations = new PlayingAnimationStates[]{
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Knockback,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.ParryingFailure,
                PlayingAnimationStates.Flash,
                PlayingAnimationStates.Blink,
                PlayingAnimationStates.Receive
            };
            if (CheckPlayingAnimations(m_animations)) return false;
            return true;
        }

        public virtual bool TryHyperCore()
        {
            // The base class never allows a hyper core.
            return false;
        }

        /// <summary>
        /// 애니메이션 재생
        /// </summary>
        public virtual void PlayAnimation(string stateName)
        {
            if ((this.animator != null))
            {
                // Animator.Play switches to the named state right away without a transition; most
                // Animation* methods use it rather than triggers.
                this.animator.Play(stateName);
                LogInfo("PlayAnimation: {0}", stateName);
            }
        }

        /// <summary>
        /// 애니메이션 재생
        /// </summary>
        public virtual void PlayAnimationWithTrigger(PlayerAnimatorTriggers triggerName)
        {
            // None does nothing; the listed triggers call their Animation* method.
            switch (triggerName)
            {
                case PlayerAnimatorTriggers.None:
                    break;
                case PlayerAnimatorTriggers.Idle:
                    this.AnimationIdle();
                    break;
                case PlayerAnimatorTriggers.Spawn:
                    this.AnimationSpawn();
                    break;
                case PlayerAnimatorTriggers.Die:
                    this.AnimationDie();
                    break;
                case PlayerAnimatorTriggers.Groggy:
                    this.AnimationGroggy();
                    break;
                case PlayerAnimatorTriggers.Barrier:
                    this.AnimationBarrier();
                    break;
                case PlayerAnimatorTriggers.Equip:
                    this.AnimationEquip();
                    break;
                // Any other trigger value is logged as an error and nothing plays.
                default:
                    Log.Error("Failed To Play Animation. PlayerAnimatorTrigger: {0}", triggerName);
                    break;
            }
        }

        public virtual void AnimationSpawn()
        {
            // The Spawn entry is only added when an animator exists.
            if ((this.animator != null))
            {
                this.PlayAnimation("Spawn");
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.Spawn))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.Spawn);
                }
            }

            // The renderer blend and spawn FX run even without an animator, so
            // owner.characterRenderer must be set.
            this.owner.characterRenderer.StartBlendColor(ColorNames.BlendSpawn);
            this.SpawnCharacterFX(CharacterFXTypes.Spawn);
        }

        public virtual void AnimationIdle()
        {
            if ((this.animator != null))
            {
                this.PlayAnimation("Idle");
            }
        }

        public virtual void AnimationWakeUp()
        {
            if ((this.animator != null))
            {
                // Input is locked only when an animator exists; in this class the WakeUp exit
                // handler is what unlocks it.
                this.PlayAnimation("WakeUp");
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.WakeUp))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.WakeUp);
                }

                GameOption.LockCharacterInput();
            }
        }

        public virtual void AnimationTurn()
        {

        }

        public virtual void AnimationFlash()
        {

        }

        public virtual void AnimationBlink()
        {
        }

        public virtual void AnimationChase()
        {

        }

        public virtual void AnimationJump()
        {
            // The base jump only spawns FX; the boss override triggers ForceJump instead.
            this.SpawnCharacterFX(CharacterFXTypes.Jump);
        }

        public virtual void AnimationDownJump()
        {

        }


        /// <summary>
        /// 공중점프 처리
        /// </summary>
        public void AnimationAirJump()
        {
            // Air jumps only spawn jump FX; no state or entry changes.
            this.SpawnCharacterFX(CharacterFXTypes.Jump);
        }

        public virtual void AnimationDash()
        {
            if (this.animator != null)
            {
                // A DashAttack name from the inspector or ChangeAnimationName takes priority over
                // the Dash trigger.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.DashAttack))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.DashAttack]);
                    return;
                }

                // If the trigger helper returns false, the Dash state is played directly instead.
                if (!this.animator.UpdateAnimatorTriggerIfExists("Dash"))
                {
                    PlayAnimation("Dash");
                }
            }
        }

        public virtual void AnimationReload()
        {
            if (this.animator != null)
            {
                // The Reload entry is added only when the trigger was set, so a controller without
                // it never blocks TryReload.
                if ((this.animator.UpdateAnimatorTriggerIfExists("Reload")))
                {
                    if (!CheckPlayingAnimation(PlayingAnimationStates.Reload))
                    {
                        this.AddPlayingAnimation(PlayingAnimationStates.Reload);
                    }
                }
            }
        }

        public virtual void AnimationGroggy()
        {
            if (this.animator != null)
            {
                // Groggy falls back to playing the state when the trigger is not set; no entry is
                // added.
                if (!this.animator.UpdateAnimatorTriggerIfExists("Groggy"))
                {
                    PlayAnimation("Groggy");
                }
            }
        }

        public virtual void AnimationBarrier()
        {
            if (this.animator != null)
            {
                // The Barrier entry is added only on the trigger path; playing the state directly
                // leaves it unmarked.
                if (this.animator.UpdateAnimatorTriggerIfExists("Barrier"))
                {
                    if (!CheckPlayingAnimation(PlayingAnimationStates.Barrier))
                    {
                        this.AddPlayingAnimation(PlayingAnimationStates.Barrier);
                    }
                }
                else
                {
                    PlayAnimation("Barrier");
                }
            }
        }

        public virtual void AnimationCorpsesExplosion()
        {
            if ((this.animator != null))
            {
                PlayAnimation("CorpsesExplosion");
            }
        }

        public virtual void AnimationAttack(int order)
        {
            if ((this.animator != null))
            {
                // The override name applies to every order; the order reaches the state through
                // AttackOrder, written after Play.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.Attack))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.Attack]);
                }
                else
                {
                    PlayAnimation("Attack");
                }

                this.UpdateAnimatorAttackOrderParameter(order);
            }
        }

        public virtual void AnimationAirAttack()
        {
            if (this.animator != null)
            {
                // An AirAttack override name or the AirAttack state, then AttackOrder is forced to
                // 0.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.AirAttack))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.AirAttack]);
                }
                else
                {
                    PlayAnimation("AirAttack");
                }
                this.animator.UpdateAnimatorFloatIfExists("AttackOrder", 0.0f);
            }
        }


        public virtual void AnimationCharge()
        {
            if (this.animator != null)
            {
                // IsCharge is set on every call, but the state plays and Charge is marked only on
                // the first call, so holding charge does not restart the state.
                this.UpdateAnimatorParameter("IsCharge", true);
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.Charge))
                {
                    if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.ChargeAttack))
                    {
                        PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.ChargeAttack]);
                    }
                    else
                    {
                        PlayAnimation("ChargeReady");
                    }
                    this.AddPlayingAnimation(PlayingAnimationStates.Charge);
                }
            }
        }

        public virtual void AnimationChargeAttack()
        {
            if (this.animator != null)
            {
                // Plays the release state from an override name or ChargeAttack before marking
                // ChargeAttack.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.ChargeAttackRelease))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.ChargeAttackRelease]);
                }
                else
                {
                    PlayAnimation("ChargeAttack");
                }

                if (!this.CheckPlayingAnimation(PlayingAnimationStates.ChargeAttack))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.ChargeAttack);
                }
            }

            // Clears IsCharge and both the Charge and ChargeAttack entries, including the one just
            // added.
            this.AnimationResetCharge();
        }

        public virtual void AnimationResetCharge()
        {
            // Safe to call when not charging; absent entries are skipped.
            this.UpdateAnimatorParameter("IsCharge", false);

            if (this.CheckPlayingAnimation(PlayingAnimationStates.Charge))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.Charge);
            }

            if (this.CheckPlayingAnimation(PlayingAnimationStates.ChargeAttack))
            {
                this.RemovePlayingAnimation(PlayingAnimationStates.ChargeAttack);
            }
        }

        public virtual void AnimationSkill()
        {
            if (this.animator != null)
            {
                // A weapon-specific state is used only when enabled and a weapon is equipped;
                // weaponSystem is read only when UseWeaponSkillAnimation is true.
                if ((this.UseWeaponSkillAnimation) && (this.owner.weaponSystem.WeaponName != WeaponNames.None))
                {
                    // The state name is the weapon enum value followed by Skill, so weapon X plays
                    // state XSkill.
                    string weaponSkillAnimation = string.Format("{0}Skill", this.owner.weaponSystem.WeaponName);
                    this.PlayAnimation(weaponSkillAnimation);
                }
                else
                {
                    if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.Skill))
                    {
                        PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.Skill]);
                    }
                    else
                    {
                        PlayAnimation("Skill");
                    }
                }
            }
        }

        public virtual void AnimationSkillCharge()
        {
            // Plays the charge-ready state once; further calls do nothing while SkillCharge is
            // marked.
            if ((this.animator != null) && (!this.CheckPlayingAnimation(PlayingAnimationStates.SkillCharge)))
            {
                PlayAnimation("SkillChargeReady");
                this.AddPlayingAnimation(PlayingAnimationStates.SkillCharge);
            }
        }

        public virtual void AnimationChargeSkill()
        {
            // Plays once per ChargeSkill mark, from an override name or ChargeSkillStart.
            if ((this.animator != null) && (!this.CheckPlayingAnimation(PlayingAnimationStates.ChargeSkill)))
            {
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.ChargeSkill))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.ChargeSkill]);
                }
                else
                {
                    PlayAnimation("ChargeSkillStart");
                }
                this.AddPlayingAnimation(PlayingAnimationStates.ChargeSkill);
            }
        }

        public virtual void AnimationSubWeaponFire()
        {
            // No entry is added here; the SubWeapon state enter handler marks it.
            if ((this.animator != null))
            {
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.SubWeapon))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.SubWeapon]);
                }
                else
                {
                    PlayAnimation("SubWeapon");
                }
            }
        }

        public virtual void AnimationDiveAttack()
        {
            if ((this.animator != null))
            {
                // The DiveAttack entry added here stays until the DiveAttackEnd exit.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.DiveAttackStart))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.DiveAttackStart]);
                }
                else
                {
                    PlayAnimation("DiveAttackStart");
                }

                if (!this.CheckPlayingAnimation(PlayingAnimationStates.DiveAttack))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.DiveAttack);
                }
            }
        }

        public virtual void AnimationParrying()
        {
            // IsParrying is cleared first, through owner.characterAnimator rather than this
            // instance directly.
            owner.characterAnimator.UpdateAnimatorParameter("IsParrying", false);
            if (this.animator != null)
            {
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.Parrying))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.Parrying]);
                }
                else
                {
                    PlayAnimation("Parrying");
                }

                if (!this.CheckPlayingAnimation(PlayingAnimationStates.ParryingStart))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.ParryingStart);
                }
            }
        }

        public virtual void AnimationHyperCore()
        {
            if ((animator != null))
            {
                // Falls back to the ActiveCore state; no entry is added here.
                if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.HyperCore))
                {
                    PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.HyperCore]);
                }
                else
                {
                    PlayAnimation("ActiveCore");
                }
            }
        }

        public virtual void AnimationReceiveWeapon()
        {
            // Cancels all entries and zeroes directional parameters before playing Receive, so
            // receiving interrupts any gated state; the Receive exit clears the new entry.
            this.ClearPlayingAnimation();
            this.ResetAnimatorParameters();
            this.PlayAnimation("Receive");
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Receive))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Receive);
            }
        }
        public virtual void AnimationForceEquip()
        {
            if ((this.animator != null))
            {
                this.PlayAnimation("ForceEquip");
            }
        }

        public virtual void AnimationEquip()
        {
            // Goes through PlayAnimation, which ignores a null animator; no entry is added.
            this.PlayAnimation("Equip");
        }

        public virtual void AnimationDefence()
        {
            // Defence is marked even without an animator and cleared by the Defence exit.
            this.PlayAnimation("Defence");
            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Defence))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Defence);
            }
        }

        public virtual void AnimationDamage()
        {
            // After TryDamage passes, every other entry is dropped, so damage interrupts attacks,
            // dashes and skills; the Damage entry is then always added because the set is empty.
            if (this.TryDamage())
            {
                this.ClearPlayingAnimation();
                this.ResetAnimatorParameters();
                this.PlayAnimation("Damage");
                if (!this.CheckPlayingAnimation(PlayingAnimationStates.Damage))
                {
                    this.AddPlayingAnimation(PlayingAnimationStates.Damage);
                }
            }
        }

        public virtual void AnimationDie()
        {
            // Name priority: a Dying attack entry, then CustomDieAnimationName when enabled, then
            // the Die state.
            if (this.attackAnimationNames.ContainsKey(CharacterAttackTypes.Dying))
            {
                PlayAnimation(this.attackAnimationNames[CharacterAttackTypes.Dying]);
            }
            else if (UseCustomDieAnimation)
            {
                this.PlayAnimation(this.CustomDieAnimationName);
            }
            else
            {
                this.PlayAnimation("Die");
            }

            // The die FX uses the owner's FacingRightOfDieFX for its direction.
            if (this.fxController != null)
            {
                this.fxController.SpawnFXWithFacing(CharacterFXTypes.Die, owner.FacingRightOfDieFX);
            }

            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Die))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Die);
            }
        }

        public virtual void AnimationSuicide()
        {
            // The custom name is shared with AnimationDie, so a character using it plays the same
            // state for both.
            if (UseCustomDieAnimation)
            {
                this.PlayAnimation(this.CustomDieAnimationName);
            }
            else
            {
                this.PlayAnimation("Suicide");
            }

            if (this.fxController != null)
            {
                this.fxController.SpawnFXWithFacing(
                    CharacterFXTypes.Die, owner.FacingRightOfDieFX);
            }

            if (!this.CheckPlayingAnimation(PlayingAnimationStates.Suicide))
            {
                this.AddPlayingAnimation(PlayingAnimationStates.Suicide);
            }
        }

        public void AnimationDisable()
        {
            if (this.animator != null)
            {
                // Disable and Hack only set their triggers, without adding entries.
                this.animator.UpdateAnimatorTriggerIfExists("Disable");
            }
        }

        public void AnimationHack()
        {
            if (this.animator != null)
            {
                this.animator.UpdateAnimatorTriggerIfExists("Hack");
            }
        }

        private void InitializeAnimationNames()
        {
            // With no inspector entries both maps are cleared, dropping runtime changes too.
            if (this.AttackAnimations.Length == 0)
            {
                this.attackAnimationNames.Clear();
                this.defaultAttackAnimationNames.Clear();
                return;
            }

            for (int i = 0; i < this.AttackAnimations.Length; ++i)
            {
                // Keys already present are kept, so a name changed by ChangeAnimationName survives
                // a respawn. Example: the first spawn maps Attack to state A, ChangeAnimationName
                // sets B, and the next spawn leaves B.
                if (!this.attackAnimationNames.ContainsKey(this.AttackAnimations[i].CharacterAttack))
                {
                    this.attackAnimationNames.Add(this.AttackAnimations[i].CharacterAttack, this.AttackAnimations[i].AnimationName);
                }
                if (!this.defaultAttackAnimationNames.ContainsKey(this.AttackAnimations[i].CharacterAttack))
                {
                    this.defaultAttackAnimationNames.Add(this.AttackAnimations[i].CharacterAttack, this.AttackAnimations[i].AnimationName);
                }
                LogInfo("InitializeAnimationNames() CharacterAttack:{0}, AnimationName:{1}", this.AttackAnimations[i].CharacterAttack.ToLogString(), this.AttackAnimations[i].AnimationName.ToSelectString());
            }
        }

        /// <summary>
        /// 캐릭터의 애니메이션을 변경한다.
        /// </summary>
        public void ChangeAnimationName(CharacterAttackTypes characterAttack, string animationName)
        {
            // An empty name or the None type is ignored; otherwise the entry is added or replaced.
            if (string.IsNullOrEmpty(animationName))
            {
                return;
            }

            if (characterAttack == CharacterAttackTypes.None)
            {
                return;
            }

            if (!attackAnimationNames.ContainsKey(characterAttack))
            {
                LogInfo("캐릭터의 애니메이션을 추가합니다. {0}, {1}", characterAttack.ToLogString(), animationName.ToSelectString());
                attackAnimationNames.Add(characterAttack, animationName);
            }
            else
            {
                LogInfo("캐릭터의 애니메이션을 수정합니다. {0}, {1} → {2}", characterAttack.ToLogString(), attackAnimationNames[characterAttack], animationName.ToSelectString());
                attackAnimationNames[characterAttack] = animationName;
            }
        }

        /// <summary>
        /// 캐릭터의 애니메이션을 초기값으로 되돌린다.
        /// </summary>
        public void ResetAnimationName(CharacterAttackTypes characterAttack)
        {
            if (characterAttack == CharacterAttackTypes.None)
            {
                return;
            }

            // Restores only types that have both a current and a default name; a type added at run
            // time without an inspector entry keeps its changed name.
            if (attackAnimationNames.ContainsKey(characterAttack) && defaultAttackAnimationNames.ContainsKey(characterAttack))
            {
                LogInfo("캐릭터의 애니메이션을 초기화합니다. {0}, {1} → {2}", characterAttack.ToLogString(), attackAnimationNames[characterAttack], defaultAttackAnimationNames[characterAttack].ToSelectString());
                attackAnimationNames[characterAttack] = defaultAttackAnimationNames[characterAttack];
            }
        }

        protected void SpawnCharacterFX(CharacterFXTypes FXType)
        {
            // All FX helpers do nothing without an FX controller.
            if (this.fxController != null)
            {
                this.fxController.SpawnFX(FXType);
            }
        }

        protected void SpawnCharacterFX(CharacterFXTypes FXType, int index)
        {
            if (this.fxController != null)
            {
                this.fxController.SpawnFXWithIndex(FXType, index);
            }
        }

        protected void DespawnCharacterFX(CharacterFXTypes FXType)
        {
            if (this.fxController != null)
            {
                this.fxController.DespawnFX(FXType);
            }
        }

        protected void SpawnWeaponCoreFX(CharacterFXTypes FXType)
        {
            if (this.fxController != null)
            {
                var index = 0;
                // Index 0 unless a weapon core is equipped, in which case its core type TID picks
                // the FX variant.
                if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon))
                {
                    var core = GameApp.data.core.Find(CoreAttackMethods.Weapon);
                    if (core != null)
                    {
                        index = core.GetCoreTypeTID();
                    }
                }
                this.fxController.SpawnFXWithIndex(FXType, index);
            }
        }

        protected void SpawnSubWeaponCoreFX(CharacterFXTypes FXType)
        {
            if (this.fxController != null)
            {
                int index = 0;
                // Same as the weapon core FX, using the sub-weapon core's type TID.
                if (GameApp.data.core.ContainsMethod(CoreAttackMethods.SubWeapon))
                {
                    index = GameApp.data.core.Find(CoreAttackMethods.SubWeapon).GetCoreTypeTID();
                }
                this.fxController.SpawnFXWithIndex(FXType, index);
            }
        }

        /// <summary>
        /// 차지 스킬 시작
        /// </summary>
        public void StartChargeSkill(float duration, UnityEngine.Events.UnityAction onComplete)
        {
            // The coroutine is not stored, so overlapping calls each clear IsChargeSkill at their
            // own end. Example: a 2 s call at t=0 and a 1 s call at t=0.5 set it false at t=1.5,
            // and the first callback still fires at t=2.
            this.UpdateAnimatorParameter("IsChargeSkill", true);
            StartCoroutine(ProcessChargeSkill(duration, onComplete));
        }

        /// <summary>
        /// 차지 스킬 프로세스
        /// </summary>
        protected IEnumerator ProcessChargeSkill(float duration, UnityEngine.Events.UnityAction onComplete)
        {
            // The flag is cleared before the callback runs, so the callback sees the charge
            // already ended; a null callback is skipped.
            yield return new WaitForSeconds(duration);
            this.UpdateAnimatorParameter("IsChargeSkill", false);
            onComplete?.Invoke();
        }

        /// <summary>
        /// Both log helpers route through AssetManager under the Animator category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Animator, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Animator, format, args);
        }
    }
}
