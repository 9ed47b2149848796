/*
 * Shows a stack as two bars: one filling with the stack count out of the maximum and one draining
 * over a set duration. Initialize takes the maximum from the stack data for StackName, and
 * Increase animates from the previous rate to the new one. StartTimer fills the time bar and lets
 * DecreaseProgressBarDelta drain it; when that ends, OnDecrease hides the gauge and calls the
 * completion callback.
 */
using UnityEngine;
using UnityEngine.Events;
using ObmeRix.Data;

namespace ObmeRix.UI
{
    public class UIStackGauge : XBehaviour
    {
        public StackNames StackName;
        public string StackNameString;

        public UIProgressBar TimeProgressBar;

        public UIProgressBar StackProgressBar;

        private float prevStackRate;

        private StackData stackData;
        private int maxStack;

        private UnityAction onCompletedCallback;

        private float duration;

        public void Initialize()
        {
            stackData = JsonDataManager.FindStackDataClone(StackName);
            if (stackData != null)
            {
                SetMaxStack(stackData.MaxCount);
            }
        }

        public void Activate()
        {
            SetActive(true);
        }

        public void Deactivate()
        {
            // Resetting the rate makes the next Increase flicker from empty.
            prevStackRate = 0f;
            SetActive(false);
        }

        public void SetMaxStack(int maxStack)
        {
            this.maxStack = maxStack;
        }

        public void SetDuration(float duration)
        {
            this.duration = duration;
        }

        public void Increase(int currentStack)
        {
            if (StackProgressBar != null)
            {
                // Float division, e.g. 3 of 5 gives 0.6; a maxStack of 0 yields infinity or NaN
                // rather than an exception.
                float targetFillAmount = (float)currentStack / maxStack;
                StackProgressBar.Increase(prevStackRate, targetFillAmount);
                prevStackRate = targetFillAmount;
            }
        }

        public void StartTimer()
        {
            if (TimeProgressBar != null)
            {
                // After StopTimer no bar coroutine runs, so this snaps both layers to full;
                // reaching 0 later also makes the time bar call its own Despawn.
                TimeProgressBar.SetFillAmount(1f);
                TimeProgressBar.DecreaseProgressBarDelta(0f, duration, OnDecrease);
            }
        }

        public void StopTimer()
        {
            if (TimeProgressBar != null)
            {
                // Stopping the drain means OnDecrease and the completion callback do not run.
                TimeProgressBar.StopAllProgressCoroutines();
            }
        }

        public void RestartTimer()
        {
            if (TimeProgressBar != null)
            {
                StopTimer();
                StartTimer();
            }
        }

        public void SetCompletedCallback(UnityAction action)
        {
            onCompletedCallback = action;
        }

        private void OnDecrease()
        {
            Deactivate();
            if (null != onCompletedCallback)
            {
                onCompletedCallback();
            }
        }
    }
}
