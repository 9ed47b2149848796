/*
 * Component for one tutorial that can act at start: mark it complete, either immediately or after
 * DelayTimeOnStart, remove it from the completed set, or clear all tutorial progress, in that
 * order. Completing also grants the configured currency reward.
 */
using UnityEngine;
using UnityEngine.Events;


namespace ObmeRix
{
    public class TutorialController : XTutorialBehaviour
    {
        public bool UseAutoCompleteOnStart;
        public float DelayTimeOnStart;

        public bool UseAutoResetOnStart;
        public bool UseAutoClearOnStart;

        public CurrencyNames RewardCurrencyOnComplete;
        public int CurrencyAmount;


        protected override void OnStart()
        {
            base.OnStart();

            if (UseAutoCompleteOnStart)
            {
                if (DelayTimeOnStart > 0)
                {
                    // With a delay, the reset and clear below run first, and the completion
                    // happens afterwards.
                    CoroutineNextTimer(DelayTimeOnStart, CompleteTutorial);
                }
                else
                {
                    CompleteTutorial();
                }
            }

            if (UseAutoResetOnStart)
            {
                ResetTutorial();
            }

            if (UseAutoClearOnStart)
            {
                ClearTutorial();
            }
        }

        public void CompleteTutorial()
        {
            GameApp.data.tutorial.Complete(TutorialName);
            OnCompleteTutorial();
        }

        protected void OnCompleteTutorial()
        {
            // No reward is granted when the currency is None or the amount is zero or less.
            if (RewardCurrencyOnComplete != CurrencyNames.None
                && CurrencyAmount > 0)
            {
                GameApp.data.currency.Add(RewardCurrencyOnComplete, CurrencyAmount);
            }
        }

        public void ResetTutorial()
        {
            GameApp.data.tutorial.Remove(TutorialName);
        }

        public void ClearTutorial()
        {
            // Clears progress for every tutorial, not just TutorialName.
            GameApp.data.tutorial.Clear();
        }
    }
}
