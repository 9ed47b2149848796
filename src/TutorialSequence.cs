/*
 * Drives one tutorial step through prepare, start, end and completed UnityEvents, depending on
 * whether its TutorialName is already complete in the tutorial data. On start, an incomplete step
 * fires prepare and listens for TUTORIAL_COMPLETED, firing the end callback when its own name
 * arrives. An already complete step fires the completed callback instead. Auto-start and
 * auto-complete then run at once or after their delays, and CompleteTutorial writes completion to
 * the data, with an optional further delay.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    [Serializable]
    public class SequenceEvent : UnityEvent
    { }

    public class TutorialSequence : XTutorialBehaviour, ISequence
    {
        [SerializeField]
        public bool AutoStartTutorialOnStart;

        [SerializeField]
        public bool AutoCompleteTutorialOnStart;

        [SerializeField]
        public float DelayTimeStartTutorialOnStart;

        [SerializeField]
        public float DelayTimeCompletedTutorialOnStart;

        [SerializeField]
        public float DelayTimeCompleteTutorial;

        [SerializeField]
        public SequenceEvent OnPrepareTutorialCallback;

        [SerializeField]
        public SequenceEvent OnStartTutorialCallback;

        [SerializeField]
        public SequenceEvent OnEndTutorialCallback;

        [SerializeField]
        public SequenceEvent OnCompletedTutorialCallback;

        /// <summary>
        /// Set only when OnStart subscribed, so the register and unregister overrides touch the
        /// TUTORIAL_COMPLETED listener just for steps that were incomplete at start.
        /// </summary>
        private bool m_isRegistered;

        /// <summary>
        /// The completion check runs before auto-start and auto-complete, so an undelayed start
        /// fires after prepare, and an undelayed completion reaches the end callback.
        /// </summary>
        protected override void OnStart()
        {
            // 완료되지 않은 튜토리얼만 진입을 허락한다.
            if (CheckCompleteTutorial() == false)
            {
                CallPrepareSequenceCallback();
                this.m_isRegistered = true;
                GlobalEvent<TutorialNames>.Register(GlobalEventType.TUTORIAL_COMPLETED, OnTutorialCompleted);
            }
            else
            {
                CallCompleteSequenceCallback();
            }

            // Runs whether or not the step was already complete, so an already complete step can
            // still get the start callback.
            if (this.AutoStartTutorialOnStart == true)
            {
                if (this.DelayTimeStartTutorialOnStart > 0f)
                {
                    CoroutineNextTimer(this.DelayTimeStartTutorialOnStart, AutoCallStartSequence);
                }
                else
                {
                    AutoCallStartSequence();
                }
            }

            // The two delays add up: with DelayTimeCompletedTutorialOnStart 2 and
            // DelayTimeCompleteTutorial 1, the data is marked complete about 3 seconds after
            // start.
            if (this.AutoCompleteTutorialOnStart == true)
            {
                if (this.DelayTimeCompletedTutorialOnStart > 0f)
                {
                    CoroutineNextTimer(this.DelayTimeCompletedTutorialOnStart, CompleteTutorial);
                }
                else
                {
                    CompleteTutorial();
                }
            }

            base.OnStart();
        }

        /// <summary> 튜토리얼이 완료되었으면 Complete 콜백을 호출한다. </summary>
        protected void AutoCallCompleteSequence()
        {
            if (CheckCompleteTutorial() == true)
            {
                // 튜토리얼이 완료될때만, 진행할수 있다.
                CallCompleteSequenceCallback();
            }
        }

        /// <summary> Start를 호출한다. </summary>
        protected void AutoCallStartSequence()
        {
            CallStartSequenceCallback();
        }

        #region Callback Method

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // Before OnStart has subscribed, or for a step that was complete at start, nothing is
            // re-added here.
            if (this.m_isRegistered == true)
            {
                GlobalEvent<TutorialNames>.Register(GlobalEventType.TUTORIAL_COMPLETED, OnTutorialCompleted);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            if (this.m_isRegistered == true)
            {
                GlobalEvent<TutorialNames>.Unregister(GlobalEventType.TUTORIAL_COMPLETED, OnTutorialCompleted);
            }
        }

        private bool CheckCompleteTutorial()
        {
            bool result = GameApp.data.tutorial.IsComplete(TutorialName);
            return result;
        }

        private void OnTutorialCompleted(TutorialNames tutorialName)
        {
            // Completion events for other tutorial names are ignored.
            if (tutorialName == TutorialName)
            {
                CallEndSequenceCallback();
            }
        }

        /// <summary> 튜토리얼을 완료 처리한다. </summary>
        public void CompleteTutorial()
        {
            // A step named None has nothing to mark, so the call does nothing.
            if (TutorialName != TutorialNames.None)
            {
                if (DelayTimeCompleteTutorial > 0f)
                {
                    // The lambda reads TutorialName when the timer fires, not when it is
                    // scheduled.
                    CoroutineNextTimer(DelayTimeCompleteTutorial, () => GameApp.data.tutorial.Complete(this.TutorialName));
                }
                else
                {
                    GameApp.data.tutorial.Complete(TutorialName);
                }
            }
        }

        public void CallPrepareSequenceCallback()
        {
            // The UnityEvent fields can be null when not set up, and the check then skips the
            // call; the other three callback methods follow the same rule.
            if (OnPrepareTutorialCallback != null)
            {
                OnPrepareTutorialCallback.Invoke();
            }
        }

        public void CallStartSequenceCallback()
        {
            if (OnStartTutorialCallback != null)
            {
                OnStartTutorialCallback.Invoke();
            }
        }

        public void CallEndSequenceCallback()
        {
            if (OnEndTutorialCallback != null)
            {
                OnEndTutorialCallback.Invoke();
            }
        }

        public void CallCompleteSequenceCallback()
        {
            if (OnCompletedTutorialCallback != null)
            {
                OnCompletedTutorialCallback.Invoke();
            }
        }
        #endregion
    }
}
