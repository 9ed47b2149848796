using System;

namespace ObmeRix
{
    /// <summary>
    /// A monster pattern: its steps, run in order from the first, and the cooldown that follows
    /// the pattern. A pattern is unlocked once the monster's health rate has dropped to
    /// UnlockHealthRate (1 unlocks it from the start), so later patterns join as a boss weakens.
    /// </summary>
    [Serializable]
    public class XPattern
    {
        public XPatternStep[] Steps;
        public Order StepOrder = new Order();

        public float CooldownTime;
        public float UnlockHealthRate = 1f;

        [NonSerialized]
        public bool IsCooldown;

        public int StepCount
        {
            get { return Steps != null ? Steps.Length : 0; }
        }

        /// <summary>
        /// Sets the step range; the step being run is kept.
        /// </summary>
        public void Load()
        {
            if (StepOrder == null)
            {
                StepOrder = new Order();
            }

            StepOrder.min = 0;
            StepOrder.SetMax(Math.Max(0, StepCount - 1));

            if (StepOrder.current > StepOrder.max)
            {
                StepOrder.First();
            }
        }

        public bool CheckUnlocked(float healthRate)
        {
            return healthRate <= UnlockHealthRate;
        }

        /// <summary>
        /// The step being run, or null for a pattern without steps.
        /// </summary>
        public XPatternStep GetStep()
        {
            if (Steps == null || StepOrder == null)
            {
                return null;
            }

            if (StepOrder.current < 0 || StepOrder.current >= Steps.Length)
            {
                return null;
            }

            return Steps[StepOrder.current];
        }
    }
}
