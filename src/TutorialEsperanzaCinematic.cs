/*
 * Provides the steps of a tutorial cinematic as public parameterless methods. Each one plays a
 * named state on an assigned animator, switches the Electra camera follow, opens a talk box, runs
 * a screen fade or sends the move-to-next-stage command. Most methods skip a missing reference.
 * The Panus monitor, enforce thunder and thunder methods expect their animators to be assigned.
 * The thunder sequence is the only timed step and runs as a coroutine.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using ObmeRix.UI;


namespace ObmeRix
{
    public class TutorialEsperanzaCinematic : XBehaviour
    {
        public XAnimator Animator;
        public XAnimator DroneAnimator;
        public XAnimator DestroyAnimator;
        public XAnimator PanumsMonitorAnimator;
        public XAnimator[] ThunderAnimators;
        public XAnimator BigThunderAnimator;
        public XAnimator EnforceThunderAnimator;
        public SpriteRenderer Shadow;

        public BattleCameraFollow CameraFollowKill;
        public BattleCameraFollow CameraFollowElectra;

        public TalkController TalkControllerMeetElectra;
        public TalkController TalkControllerElectra;
        public TalkController TalkControllerPanus;

        public float FadeDurationSpawnElectra;
        public float FadeDelayTimeSpawnElectra;
        public Color FadeColor;


        public void SpawnElectra()
        {
            if (Animator != null)
            {
                Animator.Play("Electra Spawn");
            }
        }

        public void AttackElectra()
        {
            if (Animator != null)
            {
                Animator.Play("Electra Attack");
            }
        }

        public void PlayElectraTryEnforce()
        {
            if (Animator != null)
            {
                Animator.Play("Electra Try Enforce");
            }
        }

        public void PlayElectraEnforce()
        {
            if (Animator != null)
            {
                Animator.Play("Electra Enforce");
            }
        }

        public void PlayBarrier()
        {
            if (DroneAnimator != null)
            {
                DroneAnimator.Play("Barrier");
            }
        }

        /// <summary>
        /// Plays the destruction effect, switches the drone to its broken state and hides the
        /// shadow. Each of the three parts is skipped if its reference is missing.
        /// </summary>
        public void PlayDestroy()
        {
            if (DestroyAnimator != null)
            {
                DestroyAnimator.Play("Destroy");
            }

            if (DroneAnimator != null)
            {
                DroneAnimator.Play("Broken");
            }

            if (Shadow != null)
            {
                Shadow.enabled = false;
            }
        }

        public void PlayPanusSpawn()
        {
            PanumsMonitorAnimator.Play("Spawn");
        }

        public void PlayPanusDespawn()
        {
            PanumsMonitorAnimator.Play("Despawn");
        }

        public void PlayThunder()
        {
            // The small thunders fire 0.4 seconds apart.
            StartCoroutine(ProcessThunders(0.4f));
        }

        public void PlayEnforceThunder()
        {
            EnforceThunderAnimator.Play("Play");
        }

        /// <summary>
        /// Plays every small thunder in array order and waits interval seconds after each, then 0.5
        /// seconds more before the big thunder. For example, three thunders at 0.4 put the big one
        /// 1.2 + 0.5 = 1.7 seconds after the first.
        /// </summary>
        private IEnumerator ProcessThunders(float interval)
        {
            for (int i = 0; i < ThunderAnimators.Length; i++)
            {
                ThunderAnimators[i].Play("Play");
                yield return new WaitForSeconds(interval);
            }

            yield return new WaitForSeconds(0.5f);

            BigThunderAnimator.Play("Play");
        }
        public void FollowElectra()
        {
            if (CameraFollowElectra != null)
            {
                CameraFollowElectra.Activate();
            }
        }

        public void UnfollowElectra()
        {
            if (CameraFollowElectra != null)
            {
                CameraFollowElectra.Deactivate();
            }
        }

        /// <summary>
        /// The fade color is set before the fade in and out starts, using the configured duration
        /// and delay. Without a cinematic UI manager instance, nothing happens.
        /// </summary>
        public void PlayCinematicFadeSpawnElectra()
        {
            if (UICinematicManager.Instance != null)
            {
                UICinematicManager.Instance.Fade.SetColor(FadeColor);
                UICinematicManager.Instance.Fade.FadeInOutWithPingPong(
                    FadeDurationSpawnElectra, FadeDelayTimeSpawnElectra);
            }
        }

        public void NextScene()
        {
            // Sends the same move-next-stage command as the stage timer's auto-advance.
            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
        }

        public void TalkMeetElectra()
        {
            if (TalkControllerMeetElectra != null)
            {
                TalkControllerMeetElectra.OpenTalkBox();
            }
        }

        public void TalkElectra()
        {
            if (TalkControllerElectra != null)
            {
                TalkControllerElectra.OpenTalkBox();
            }
        }

        public void TalkPanus()
        {
            if (TalkControllerPanus != null)
            {
                TalkControllerPanus.OpenTalkBox();
            }
        }
    }
}
