/*
 * Sequence component that fires its battle start and end SequenceEvents, each either at once or
 * after its own delay scheduled through CoroutineNextTimer; subclasses can override the two public
 * calls to add behavior.
 */
using UnityEngine;
using ObmeRix;

namespace ObmeRix
{
    public class BattleSequence : XBehaviour, ISequence
    {
        public float DelayTimeStartBattleCallback;
        public SequenceEvent OnStartBattleCallback;

        public float DelayTimeEndBattleCallback;
        public SequenceEvent OnEndBattleCallback;

        public virtual void CallStartSequenceCallback()
        {
            // Mathf.Approximately treats a tiny delay such as 0.000001 as zero, so near-zero
            // delays run the callback within this call instead of scheduling a timer.
            if (Mathf.Approximately(0.0f, DelayTimeStartBattleCallback))
            {
                CallStartSequenceCallbackImmediately();
            }
            else
            {
                CoroutineNextTimer(DelayTimeStartBattleCallback, CallStartSequenceCallbackImmediately);
            }
        }

        public virtual void CallEndSequenceCallback()
        {
            if (Mathf.Approximately(0.0f, DelayTimeEndBattleCallback))
            {
                CallEndSequenceCallbackImmediately();
            }
            else
            {
                CoroutineNextTimer(DelayTimeEndBattleCallback, CallEndSequenceCallbackImmediately);
            }
        }

        private void CallStartSequenceCallbackImmediately()
        {
            // An unassigned event is skipped silently.
            if (OnStartBattleCallback != null)
            {
                OnStartBattleCallback.Invoke();
            }
        }

        private void CallEndSequenceCallbackImmediately()
        {
            if (OnEndBattleCallback != null)
            {
                OnEndBattleCallback.Invoke();
            }
        }
    }
}
