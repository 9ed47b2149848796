using System;

namespace ObmeRix
{
    /// <summary>
    /// One step of a monster pattern. WaitTime holds the monster still before the step runs.
    /// AttackOrder picks the attack of Attack steps, FacingRight the side of FaceDirectional, and
    /// Duration how long ChaseGround and Rise move (0 runs them for a single step).
    /// </summary>
    [Serializable]
    public class XPatternStep
    {
        public PatternStepNames StepName;
        public float WaitTime;
        public int AttackOrder;
        public bool FacingRight;
        public float Duration;
    }
}
