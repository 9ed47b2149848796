/*
 * Entity that points the main camera's follow at Target, or back at the player when Target is
 * unset, and sets the follow smoothness. Activate may apply after DelayTime and may schedule its
 * own Deactivate after FollowDuration. Deactivate undoes the follow in one of two ways and fires
 * OnDeactivatedCallback when auto-deactivation is enabled.
 */
using System.Collections;
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCameraFollow : XBehaviour, IEntity
    {
        public Vector2 FollowSmoothness;
        public float DelayTime;
        public Transform Target;
        public bool UseOneTarget;
        public bool UseAutoDeactivate;
        /// <summary>
        /// Chooses how Deactivate undoes the follow: true removes just Target from the follow list,
        /// false hands the follow back to the player.
        /// </summary>
        public bool UseRemoveDeactive;
        public float FollowDuration;
        public XEvent OnDeactivatedCallback;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            if (DelayTime > 0.0f)
            {
                StartCoroutine(ProcessApplyWithDelayTime());
            }
            else
            {
                Apply();
            }

            // The auto-deactivate timer starts at activation, not after the delayed apply, so with
            // DelayTime 2 and FollowDuration 3 the follow lasts about 1 second.
            if (UseAutoDeactivate)
            {
                StartCoroutine(ProcessAutoDeactivate());
            }
        }

        public void Deactivate()
        {
            if (XMainCamera.Instance != null)
            {
                if (UseRemoveDeactive)
                {
                    XMainCamera.Instance.RemoveFollowTarget(Target);
                }
                else
                {
                    XMainCamera.Instance.PlayerFollowTarget();
                }

                // The reset is tied to a non-zero FollowSmoothness; with (0,0) the camera keeps
                // whatever smoothness it currently has.
                if (!VectorEx.IsZero(FollowSmoothness))
                {
                    XMainCamera.Instance.ResetFollowSmoothness();
                }
            }

            // The callback fires on any Deactivate while UseAutoDeactivate is set, including a
            // manual call, not just the timed one.
            if (UseAutoDeactivate)
            {
                if (OnDeactivatedCallback != null)
                {
                    OnDeactivatedCallback.Invoke();
                }
            }
        }

        public void Apply()
        {
            if (XMainCamera.Instance != null)
            {
                if (Target != null)
                {
                    if (UseOneTarget)
                    {
                        XMainCamera.Instance.ClearFollowTarget();
                    }
                    XMainCamera.Instance.AddFollowTarget(Target);
                }
                else
                {
                    XMainCamera.Instance.PlayerFollowTarget();
                }

                XMainCamera.Instance.SetFollowSmoothness(FollowSmoothness);
            }
        }

        public void Execute()
        {
        }

        public void Release()
        {
        }

        private IEnumerator ProcessAutoDeactivate()
        {
            // With FollowDuration 0 there is no yield, so Deactivate runs inside Activate itself,
            // before any delayed Apply.
            if (FollowDuration > 0.0f)
            {
                yield return new WaitForSeconds(FollowDuration);
            }

            Deactivate();
        }

        private IEnumerator ProcessApplyWithDelayTime()
        {
            yield return new WaitForSeconds(DelayTime);
            Apply();
        }
    }
}
