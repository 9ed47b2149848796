/*
 * Opens the shared talk box for a character and this tutorial, either at once or after a delay,
 * and runs the configured callback when the box closes. Cinematic talks play an appear cinematic
 * when the box opens and a disappear cinematic when it closes.
 */
using UnityEngine;

namespace ObmeRix
{
    using ObmeRix.UI;
    using ObmeRix.ProCamera;

    public class TalkController : XTutorialBehaviour
    {
        public NpcNames TalkCharacter;
        public bool IsComplete;
        public bool IsCinematic;

        public float DelayTimeUntilOpening = 0f;

        public SequenceEvent ClosedTalckCallback;

        public void OpenTalkBox()
        {
            // A delay of 0 opens the box this frame; a delay of 1.5 waits through
            // CoroutineNextTimer.
            if (Mathf.Approximately(0, DelayTimeUntilOpening))
            {
                OpenTalkBoxImmediately();
            }
            else
            {
                CoroutineNextTimer(DelayTimeUntilOpening, OpenTalkBoxImmediately);
            }
        }

        private void OpenTalkBoxImmediately()
        {
            // If setup refuses, nothing opens, no close callback is attached and no cinematic
            // starts.
            bool canOpenTalkbox = UITalkBox.Instance.Setup(TalkCharacter, TutorialName, IsComplete);
            if (canOpenTalkbox)
            {
                UITalkBox.Instance.Open();
                UITalkBox.Instance.OnCloseCallback = OnCloseTalkbox;

                if (IsCinematic)
                {
                    CinematicInfo cinematic = CinematicInfo.AppearCinematic();
                    StartCinematic(cinematic);
                }
            }
        }

        private void OnCloseTalkbox()
        {
            if (ClosedTalckCallback != null)
            {
                ClosedTalckCallback.Invoke();
            }

            if (IsCinematic)
            {
                CinematicInfo cinematic = CinematicInfo.DisappearCinematic();
                StartCinematic(cinematic);
            }
        }

        private void StartCinematic(CinematicInfo cinematic)
        {
            // Stops any running cinematic first so that the appear and disappear cinematics do not
            // overlap.
            XMainCamera.Instance.StopCinematics();
            XMainCamera.Instance.PlayCinematic(cinematic);
        }
    }
}
