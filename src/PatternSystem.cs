/*
 * Drives a monster's patterns through shared state rather than direct calls. The properties choose
 * one pattern array, one Order and one pair of started/waiting flags, on the BossCharacter when it
 * has patterns and on this component otherwise, so every method reads and writes the same state.
 * Control runs from LoadPatterns and StartPattern into ProcessStep, through an optional wait, into
 * ExecuteStep. It comes back either through AdvanceStep or through outside calls to NextStep and
 * ProcessStep. Completion starts a cooldown coroutine that moves the Order on; nothing in this
 * class starts the next pattern, so a later StartPattern call runs it.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Runs a monster's patterns step by step. A boss keeps its patterns, their order and the
    /// started/waiting flags itself (BossCharacter); other monsters keep them here. Steps that
    /// play an animation (dash, force jump, flash, blink, attack, reload, and the boss's down
    /// jump) are advanced by the animator when that state exits (NextStep, then ProcessStep);
    /// the others advance themselves. A step whose command is refused is skipped. After the last
    /// step, or a Complete step, the pattern cools down and the next unlocked pattern follows.
    /// </summary>
    public class PatternSystem : XBehaviour
    {
        /// <summary>
        /// Taken from the parents in OnInit when unassigned; ExecuteStep and most step handlers use
        /// it without a null check, so it must be set before a pattern starts.
        /// </summary>
        public Character Owner;

        /// <summary>
        /// The patterns of a monster that is not a boss.
        /// </summary>
        public XPattern[] Patterns;
        /// <summary>
        /// Its current value indexes Patterns; LoadPatterns sets min to 0 and max to the last
        /// unlocked index.
        /// </summary>
        public Order PatternOrder = new Order();

        /// <summary>
        /// These flags are read only when the owner is not a boss, but the setters below write them
        /// in both cases.
        /// </summary>
        private bool m_isStartPattern;
        private bool m_isWaitPattern;

        /// <summary>
        /// Holds whichever step coroutine is running (wait, move, grounded or landing) so
        /// StopStepCoroutine can cancel it; ProcessStep stops the previous one first, so at most
        /// one is tracked.
        /// </summary>
        private Coroutine m_stepCoroutine;
        /// <summary>
        /// Kept apart from the step coroutine, so stopping a step never stops a cooldown.
        /// </summary>
        private Coroutine m_cooldownCoroutine;

        /// <summary>
        /// Null both for an owner that is not a boss and for a null Owner.
        /// </summary>
        private BossCharacter Boss
        {
            get { return Owner as BossCharacter; }
        }

        private XPattern[] CurrentPatterns
        {
            get
            {
                // A boss whose Patterns array is null or empty falls back to this component's
                // Patterns; CurrentOrder uses the same test, so the array and the order always
                // come from the same object.
                if (Boss != null && Boss.Patterns != null && Boss.Patterns.Length > 0)
                {
                    return Boss.Patterns;
                }

                return Patterns;
            }
        }

        private Order CurrentOrder
        {
            get
            {
                if (Boss != null && Boss.Patterns != null && Boss.Patterns.Length > 0)
                {
                    if (Boss.PatternOrder == null)
                    {
                        // Created on first use, so callers never receive a null boss order.
                        Boss.PatternOrder = new Order();
                    }

                    return Boss.PatternOrder;
                }

                return PatternOrder;
            }
        }

        public bool IsStartPattern
        {
            // For a boss the boss's flag is the one read; the local field is only a copy.
            get { return Boss != null ? Boss.IsStartPattern : m_isStartPattern; }
            private set
            {
                m_isStartPattern = value;
                if (Boss != null)
                {
                    Boss.IsStartPattern = value;
                }
            }
        }

        public bool IsWaitPattern
        {
            get { return Boss != null ? Boss.IsWaitPattern : m_isWaitPattern; }
            private set
            {
                m_isWaitPattern = value;
                if (Boss != null)
                {
                    Boss.IsWaitPattern = value;
                }
            }
        }

        public XPattern CurrentPattern
        {
            get
            {
                XPattern[] patterns = CurrentPatterns;
                if (patterns == null || patterns.Length == 0)
                {
                    return null;
                }

                // An out-of-range index yields no pattern; for example current 3 with three
                // patterns gives null, and StartPattern then does nothing.
                int index = CurrentOrder.current;
                if (index < 0 || index >= patterns.Length)
                {
                    return null;
                }

                return patterns[index];
            }
        }

        public XPatternStep CurrentPatternStep
        {
            get
            {
                XPattern pattern = CurrentPattern;
                return pattern != null ? pattern.GetStep() : null;
            }
        }

        public bool IsCooldownPattern
        {
            get
            {
                XPattern pattern = CurrentPattern;
                // A missing pattern counts as not cooling down.
                return pattern != null && pattern.IsCooldown;
            }
        }

        protected override void OnInit()
        {
            base.OnInit();

            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<Character>();
            }
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            // Coroutines end with the object, so the pattern is left idle and cooled down.
            m_stepCoroutine = null;
            m_cooldownCoroutine = null;
            IsStartPattern = false;
            IsWaitPattern = false;

            // Each pattern's cooldown flag is cleared here because the stopped cooldown coroutine
            // can no longer clear it, and a flag left true would make StartPattern refuse that
            // pattern. The pattern order's current index is kept, so the monster resumes on the
            // same pattern.
            XPattern[] patterns = CurrentPatterns;
            if (patterns != null)
            {
                for (int i = 0; i < patterns.Length; i++)
                {
                    if (patterns[i] != null)
                    {
                        patterns[i].IsCooldown = false;
                        patterns[i].StepOrder.First();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the step ranges and unlocks the patterns the owner's health allows. Patterns are
        /// unlocked in array order, so the order runs from the first to the last unlocked one. A
        /// running pattern is not disturbed.
        /// </summary>
        public void LoadPatterns()
        {
            XPattern[] patterns = CurrentPatterns;
            if (patterns == null || patterns.Length == 0)
            {
                return;
            }

            // Without vital data the owner counts as at full health.
            float healthRate = 1f;
            if (Owner != null && Owner.MyVital != null && Owner.MyVital.health != null)
            {
                healthRate = Owner.MyVital.HealthRate;
            }

            // Starts at 0, so index 0 stays reachable even if no pattern unlocks. For example,
            // unlock results true, false, true, false give a max of 2.
            int lastUnlocked = 0;
            for (int i = 0; i < patterns.Length; i++)
            {
                if (patterns[i] == null)
                {
                    continue;
                }

                // Every non-null pattern is loaded, locked or not, before its unlock check.
                patterns[i].Load();

                if (patterns[i].CheckUnlocked(healthRate))
                {
                    lastUnlocked = i;
                }
            }

            Order order = CurrentOrder;
            order.min = 0;
            order.SetMax(lastUnlocked);

            // Only an idle monster has its index pulled back: current 3 with a new max of 1 goes
            // to 0. A running pattern keeps its index, and the cooldown's Next later wraps it,
            // since current is then at or above max.
            if (!IsStartPattern && order.current > lastUnlocked)
            {
                order.First();
            }
        }

        /// <summary>
        /// Starts the current pattern from its first step, unless a pattern is running or cooling
        /// down.
        /// </summary>
        public void StartPattern()
        {
            if (IsStartPattern || IsCooldownPattern)
            {
                return;
            }

            XPattern pattern = CurrentPattern;
            // A pattern without steps never starts.
            if (pattern == null || pattern.StepCount == 0)
            {
                return;
            }

            pattern.StepOrder.First();
            IsStartPattern = true;
            IsWaitPattern = false;

            ProcessStep();
        }

        /// <summary>
        /// Moves to the next step; past the last step the pattern completes.
        /// </summary>
        public void NextStep()
        {
            // Ignored when no pattern runs, so an animation exit arriving after completion does
            // nothing.
            if (!IsStartPattern)
            {
                return;
            }

            XPattern pattern = CurrentPattern;
            // On the last step the pattern completes instead of calling Next, which would wrap to
            // the first step. For example, with steps 0 to 2 and current 2 it completes.
            if (pattern == null || pattern.StepOrder.CheckMax())
            {
                CompletePattern();
                return;
            }

            // Only moves the index; the caller still has to call ProcessStep to run the new step.
            pattern.StepOrder.Next();
        }

        /// <summary>
        /// Runs the current step, after its wait time.
        /// </summary>
        public void ProcessStep()
        {
            if (!IsStartPattern)
            {
                return;
            }

            // Cancels any earlier step coroutine so two steps never drive the owner at once; this
            // also clears the waiting flag.
            StopStepCoroutine();

            XPatternStep step = CurrentPatternStep;
            if (step == null)
            {
                CompletePattern();
                return;
            }

            // The wait comes before the step runs, with the owner's movement stopped while it
            // lasts.
            if (step.WaitTime > 0f)
            {
                m_stepCoroutine = StartCoroutine(ProcessWait(step));
                return;
            }

            ExecuteStep(step);
        }

        private IEnumerator ProcessWait(XPatternStep step)
        {
            IsWaitPattern = true;
            StopMove();

            yield return new WaitForSeconds(step.WaitTime);

            IsWaitPattern = false;
            m_stepCoroutine = null;

            // ExecuteStep checks again whether the pattern is still running, since it may have
            // ended during the wait.
            ExecuteStep(step);
        }

        private void AdvanceStep()
        {
            // If NextStep completes the pattern, ProcessStep returns at once on its started-flag
            // check.
            NextStep();
            ProcessStep();
        }

        private void ExecuteStep(XPatternStep step)
        {
            if (!IsStartPattern)
            {
                return;
            }

            switch (step.StepName)
            {
                case PatternStepNames.ConditionalGround:
                    // Advances after the first physics step on which the owner is grounded, or
                    // without waiting when there is no collision controller.
                    m_stepCoroutine = StartCoroutine(ProcessWaitGrounded());
                    break;

                case PatternStepNames.ConditionalPlatform:
                    // The step after this one only runs on a Through platform; elsewhere it is
                    // skipped.
                    if (Owner.collisionController == null || !Owner.collisionController.IsOnThroughPlatform)
                    {
                        // For example, with this step at index 2: off a Through platform, NextStep
                        // moves to 3 and AdvanceStep runs 4; on one, AdvanceStep runs 3.
                        NextStep();
                    }
                    AdvanceStep();
                    break;

                case PatternStepNames.Face:
                    Owner.ForceRefreshFlipWithTarget();
                    AdvanceStep();
                    break;

                case PatternStepNames.FaceDirectional:
                    Owner.ForceSetFlip(step.FacingRight);
                    AdvanceStep();
                    break;

                case PatternStepNames.ChaseGround:
                case PatternStepNames.Rise:
                    m_stepCoroutine = StartCoroutine(ProcessMove(step));
                    break;

                case PatternStepNames.DashWithFace:
                    Owner.ForceRefreshFlipWithTarget();
                    // No advance here: a refused command is skipped inside ExecuteCommand, and an
                    // accepted one is advanced by its animation.
                    ExecuteCommand(CreateCommand(step));
                    break;

                case PatternStepNames.Dash:
                case PatternStepNames.Flash:
                case PatternStepNames.Blink:
                    ExecuteCommand(CreateCommand(step));
                    break;

                case PatternStepNames.JumpWithFace:
                    Owner.ForceRefreshFlipWithTarget();
                    ExecuteJump(step);
                    break;

                case PatternStepNames.Jump:
                case PatternStepNames.UpDownJump:
                case PatternStepNames.DownJump:
                    ExecuteJump(step);
                    break;

                case PatternStepNames.PathMove:
                    if (Owner.pathController != null)
                    {
                        // PathController calls AdvanceStep when the last point is reached, or at
                        // once when it has no usable path.
                        Owner.pathController.StartMove(AdvanceStep);
                    }
                    else
                    {
                        AdvanceStep();
                    }
                    break;

                case PatternStepNames.AttackWithFace:
                    Owner.ForceRefreshFlipWithTarget();
                    ExecuteAttack(step, false);
                    break;

                case PatternStepNames.Attack:
                    ExecuteAttack(step, false);
                    break;

                case PatternStepNames.AttackWithCheckArea:
                    ExecuteAttack(step, true);
                    break;

                case PatternStepNames.Reload:
                    if (Owner.characterAnimator != null)
                    {
                        // The reload animation advances the pattern when it ends; without an
                        // animator the step is skipped.
                        Owner.characterAnimator.AnimationReload();
                    }
                    else
                    {
                        AdvanceStep();
                    }
                    break;

                case PatternStepNames.Complete:
                    CompletePattern();
                    break;

                default:
                    // Step names not handled above take no time and are skipped.
                    AdvanceStep();
                    break;
            }
        }

        private CommandInfo CreateCommand(XPatternStep step)
        {
            // Starts from a reset command, so a step name not listed below yields a command with
            // no action set.
            CommandInfo command = new CommandInfo();
            command.Reset();

            switch (step.StepName)
            {
                case PatternStepNames.Dash:
                case PatternStepNames.DashWithFace:
                    command.dash = true;
                    break;

                case PatternStepNames.Flash:
                    command.flash = true;
                    break;

                case PatternStepNames.Blink:
                    command.blink = true;
                    break;

                case PatternStepNames.Jump:
                case PatternStepNames.JumpWithFace:
                    command.jumpDown = true;
                    break;

                // The up and down jumps differ from a plain jump only in the vertical input sent
                // with the jump: +1 here, -1 for DownJump.
                case PatternStepNames.UpDownJump:
                    command.jumpDown = true;
                    command.directionalY = 1f;
                    break;

                case PatternStepNames.DownJump:
                    command.jumpDown = true;
                    command.directionalY = -1f;
                    break;

                case PatternStepNames.Attack:
                case PatternStepNames.AttackWithFace:
                case PatternStepNames.AttackWithCheckArea:
                    command.attackDown = true;
                    break;
            }

            return command;
        }

        /// <summary>
        /// Sends the command; the animation it starts advances the pattern when it ends. A refused
        /// command skips the step.
        /// </summary>
        private bool ExecuteCommand(CommandInfo command)
        {
            // Without a command system, every command step is skipped.
            if (Owner.commandSystem == null)
            {
                AdvanceStep();
                return false;
            }

            Owner.commandSystem.AddCurrentCommandInfo(command);
            if (!Owner.commandSystem.ExecuteCommand())
            {
                // Returns false after skipping, so ExecuteJump does not also start a landing wait
                // for a step that has already moved on.
                AdvanceStep();
                return false;
            }

            return true;
        }

        /// <summary>
        /// A force jump and the boss's down jump are advanced by their animations; any other jump
        /// moves on once the monster has landed again.
        /// </summary>
        private void ExecuteJump(XPatternStep step)
        {
            if (!ExecuteCommand(CreateCommand(step)))
            {
                return;
            }

            // For example, a DownJump whose owner has a BossCharacterAnimator is advanced by its
            // animation; a DownJump with any other animator waits for landing; a Jump with
            // UseForceJump on is advanced by its animation.
            bool isDownJump = step.StepName == PatternStepNames.DownJump;
            bool isForceJump = !isDownJump && Owner.abilitySystem != null && Owner.abilitySystem.UseForceJump;
            bool isAnimatedDownJump = isDownJump && Owner.characterAnimator is BossCharacterAnimator;

            if (!isForceJump && !isAnimatedDownJump)
            {
                m_stepCoroutine = StartCoroutine(ProcessWaitLanding());
            }
        }

        private void ExecuteAttack(XPatternStep step, bool checkArea)
        {
            if (Owner.attackSystem != null)
            {
                // Set before the area check and the command, so the attack uses the step's attack
                // order.
                Owner.attackSystem.WeaponAttackOrder.Set(step.AttackOrder);

                if (checkArea)
                {
                    // The check uses the attack entity of that order; if the entity is missing or
                    // no target is in its area, the step is skipped without attacking.
                    AttackEntity attackEntity = Owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Attack, step.AttackOrder);
                    if (attackEntity == null || !attackEntity.CheckTargetInArea())
                    {
                        AdvanceStep();
                        return;
                    }
                }
            }

            ExecuteCommand(CreateCommand(step));
        }

        /// <summary>
        /// ChaseGround walks toward the target, Rise flies up, for the step's Duration.
        /// </summary>
        private IEnumerator ProcessMove(XPatternStep step)
        {
            WaitForFixedUpdate wait = new WaitForFixedUpdate();
            float elapsedTime = 0f;

            // The do-while runs at least one physics step even when Duration is 0. Time is summed
            // per physics step: a Duration of 1 with a fixedDeltaTime of 0.02 runs about 50 steps.
            do
            {
                CommandInfo command = new CommandInfo();
                command.Reset();

                if (step.StepName == PatternStepNames.Rise)
                {
                    command.directionalY = 1f;
                }
                else if (Owner.TargetVital != null)
                {
                    float diffX = Owner.TargetVital.position.x - Owner.position.x;
                    // Within 0.1 units horizontally the input is 0, so the monster stops under or
                    // over the target instead of turning back and forth. Without a target, the
                    // reset command is sent unchanged.
                    command.directionalX = Mathf.Abs(diffX) > 0.1f ? Mathf.Sign(diffX) : 0f;
                }

                if (Owner.commandSystem != null)
                {
                    Owner.commandSystem.AddCurrentCommandInfo(command);
                    Owner.commandSystem.ExecuteCommand();
                }

                yield return wait;
                elapsedTime += Time.fixedDeltaTime;
            }
            while (elapsedTime < step.Duration);

            // Zeroes the input so the owner does not keep moving in the last direction after the
            // step ends.
            StopMove();
            m_stepCoroutine = null;
            AdvanceStep();
        }

        private IEnumerator ProcessWaitGrounded()
        {
            WaitForFixedUpdate wait = new WaitForFixedUpdate();
            // Without a collision controller the step advances with no wait.
            while (Owner.collisionController != null && !Owner.collisionController.IsGrounded)
            {
                yield return wait;
            }

            m_stepCoroutine = null;
            AdvanceStep();
        }

        private IEnumerator ProcessWaitLanding()
        {
            WaitForFixedUpdate wait = new WaitForFixedUpdate();

            // First off the ground, then down again.
            yield return wait;
            while (Owner.collisionController != null && !Owner.collisionController.IsGrounded)
            {
                yield return wait;
            }

            m_stepCoroutine = null;
            AdvanceStep();
        }

        /// <summary>
        /// Ends the pattern. It cools down, and the next unlocked pattern comes up after that.
        /// </summary>
        private void CompletePattern()
        {
            StopStepCoroutine();
            StopMove();

            XPattern pattern = CurrentPattern;

            IsStartPattern = false;
            IsWaitPattern = false;

            if (pattern == null)
            {
                return;
            }

            // Resets the steps so the pattern starts from its first step next time.
            pattern.StepOrder.First();

            // Only one cooldown runs at a time; a new completion replaces the running one.
            if (m_cooldownCoroutine != null)
            {
                StopCoroutine(m_cooldownCoroutine);
            }

            m_cooldownCoroutine = StartCoroutine(ProcessCooldown(pattern));
        }

        private IEnumerator ProcessCooldown(XPattern pattern)
        {
            // While this flag is true, IsCooldownPattern makes StartPattern refuse the pattern.
            // With a CooldownTime of 0 nothing is awaited, so the flag is cleared and the order
            // moves on before StartCoroutine returns.
            pattern.IsCooldown = true;

            if (pattern.CooldownTime > 0f)
            {
                yield return new WaitForSeconds(pattern.CooldownTime);
            }

            pattern.IsCooldown = false;
            // Next wraps after the last unlocked pattern: with min 0, max 2 and current 2 the
            // order goes back to 0.
            CurrentOrder.Next();
            m_cooldownCoroutine = null;
        }

        private void StopStepCoroutine()
        {
            if (m_stepCoroutine != null)
            {
                StopCoroutine(m_stepCoroutine);
                m_stepCoroutine = null;
            }

            // A wait coroutine that is stopped never clears the waiting flag itself, so it is
            // cleared here.
            IsWaitPattern = false;
        }

        private void StopMove()
        {
            if (Owner != null && Owner.physicsController != null)
            {
                Owner.physicsController.SetDirectionalInput(0f, 0f);
            }
        }
    }
}
