/*
 * Sequence component for a wave that fires its start and end SequenceEvents as soon as they are
 * called, skipping any that are unassigned, with no delay option.
 */
using UnityEngine;
using ObmeRix;

namespace ObmeRix
{
    public class WaveSequence : XBehaviour, ISequence
    {
        public SequenceEvent OnStartWaveCallback;
        public SequenceEvent OnEndWaveCallback;

        public void CallStartSequenceCallback()
        {
            if (OnStartWaveCallback != null)
            {
                OnStartWaveCallback.Invoke();
            }
        }

        public void CallEndSequenceCallback()
        {
            if (OnEndWaveCallback != null)
            {
                OnEndWaveCallback.Invoke();
            }
        }
    }
}
