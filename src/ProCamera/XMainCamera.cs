/*
 * Main game camera, reached by other code through the static Instance. It forwards cinematic
 * requests to Camera2DCinematicsPro and follow-target changes to CameraFollow, and it drives
 * offset, position and smoothness on MyProCamera. PlayRewardCinematic chains extra callbacks onto
 * the reward preset so the camera frames the given target, then returns to the player, zoom,
 * letterbox and default boundaries. The forwarding methods check their component for null and do
 * nothing when it is missing.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.UI;

namespace ObmeRix.ProCamera
{
    public class XMainCamera : XCamera
    {
        /// <summary>
        /// Set in OnInit; the last XMainCamera to initialize holds it.
        /// </summary>
        public static XMainCamera Instance;

        public Camera2DCinematicsPro cameraCinematicsPro;
        public ProCamera2DParallax cameraParallaxPro;

        public UICinematicsLetterBox uiCinematicsLetterBox;

        /// <summary>
        /// Position captured in OnInit; ResetPosition returns the camera to it.
        /// </summary>
        protected Vector3 defaultPosition;
        protected float defaultCameraTriggerLeftBoundary;

        protected Coroutine m_coroutineCinematics;
        protected Coroutine m_coroutineRewardCinematics;

        protected Transform m_cinematicTarget;
        private const float CINEMATIC_START_STAGE_DURATION = 2f;
        private const float CINEMATIC_START_STAGE_PLAYTIME = 2f;
        private const float CINEMATIC_REWARD_DURATION = 2f;
        /// <summary>
        /// Values that ResetFollowSmoothness restores on each axis.
        /// </summary>
        private const float HORIZONTAL_FOLLOW_SMOOTHNESS = 0.1f;
        private const float VERTICAL_FOLLOW_SMOOTHNESS = 0.1f;

        #region Initialize

        protected override void OnInit()
        {
            base.OnInit();
            Instance = this;
            defaultPosition = transform.position;

            DeactiveDefaultCameraTriggerBoundaries();
        }

        #endregion Initialize

        public override void SetCameraActive(bool value)
        {
            base.SetCameraActive(value);
            if (value == false)
            {
                // Deactivating stops any coroutine held in either handle and nulls the handle, so
                // it is not stopped twice.
                if (m_coroutineCinematics != null)
                {
                    StopCoroutine(m_coroutineCinematics);
                    m_coroutineCinematics = null;
                }

                if (m_coroutineRewardCinematics != null)
                {
                    StopCoroutine(m_coroutineRewardCinematics);
                    m_coroutineRewardCinematics = null;
                }
            }
        }

        public void SetCameraPosition(Vector3 cameraPosition)
        {
            // Keeps the camera's current depth whatever z the caller passes, so only x and y
            // change.
            cameraPosition.z = transform.position.z;
            position = cameraPosition;
        }

        public void StartCustomOffsetY(float targetValue, float duration)
        {
            StartCoroutine(ProcessOffsetY(targetValue, duration));
        }

        private IEnumerator ProcessOffsetY(float targetAmount, float duration)
        {
            float initialAmount = MyProCamera.OffsetY;
            float elapsedTime = 0f;
            // elapsedTime is normalized progress, not seconds. Each frame adds deltaTime divided
            // by duration, so with a duration of 0.5 at 60 fps it rises by about 0.033 per frame
            // and the loop runs for about 30 frames.
            while (elapsedTime <= 1f)
            {
                elapsedTime += Time.deltaTime / duration;
                MyProCamera.OffsetY = Utils.EaseFromTo(initialAmount, targetAmount, elapsedTime, EaseType.EaseOut);
                MyProCamera.OffsetY = Mathf.Clamp01(MyProCamera.OffsetY);
                yield return null;
            }

            // Writes targetAmount unchanged after the loop, so the final value is exactly the
            // target.
            MyProCamera.OffsetY = targetAmount;
            yield return null;
        }

        public void MoveY(float endValue, float duration)
        {
            // DOTween moves the local y over duration; the tween is not stored, so nothing here
            // can cancel it.
            transform.DOLocalMoveY(endValue, duration);
        }

        public void ResetPosition()
        {
            position = defaultPosition;
        }

        public void PlayCinematic(CinematicInfo cinematicInfo)
        {
            if (cameraCinematicsPro != null)
            {
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void PlayAppearCinematic()
        {
            if (cameraCinematicsPro != null)
            {
                CinematicInfo cinematicInfo = CinematicInfo.AppearCinematic();
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void PlayDisappearCinematic()
        {
            if (cameraCinematicsPro != null)
            {
                CinematicInfo cinematicInfo = CinematicInfo.DisappearCinematic();
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void PlayStageCinematic()
        {
            if (cameraCinematicsPro != null)
            {
                CinematicInfo cinematicInfo = CinematicInfo.StartStageCinematic();
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void PlaySpawnPlayerCinematic()
        {
            if (cameraCinematicsPro != null)
            {
                CinematicInfo cinematicInfo = CinematicInfo.SpawnPlayerCinematic();
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void PlayRewardCinematic(Transform target)
        {
            if (cameraCinematicsPro != null)
            {
                // Stored before the cinematic starts, because RefreshCinematicTarget reads it in
                // the start callback.
                m_cinematicTarget = target;

                CinematicInfo cinematicInfo = CinematicInfo.RewardCinematic();
                // Start callbacks run after the preset's input lock and after the 2 s delay. They
                // run in this order: follow m_cinematicTarget, then enter the reward zoom.
                cinematicInfo.OnStartCallback += RefreshCinematicTarget;
                cinematicInfo.OnStartCallback += ExternEnteredRewardZoomTrigger;
                // End callbacks run in this order after input is unlocked: point m_cinematicTarget
                // back at the player, follow the player, reset zoom and letterbox, then re-enable
                // the default boundaries. Camera2DCinematicsPro appends its own handler after all
                // of these.
                cinematicInfo.OnEndCallback += ResetCinematicTarget;
                cinematicInfo.OnEndCallback += PlayerFollowTarget;
                cinematicInfo.OnEndCallback += ResetZoom;
                cinematicInfo.OnEndCallback += ResetLetterBox;
                cinematicInfo.OnEndCallback += ActiveDefaultCameraTriggerBoundaries;
                cameraCinematicsPro.PlayCinematics(cinematicInfo);
            }
        }

        public void StopCinematics()
        {
            if (cameraCinematicsPro != null)
            {
                cameraCinematicsPro.StopCinematics();
            }
        }

        public void SetFollowSmoothness(Vector2 smoothness)
        {
            if (MyProCamera != null)
            {
                // Each axis is written only when it differs from the current value.
                if (MyProCamera.HorizontalFollowSmoothness != smoothness.x)
                    MyProCamera.HorizontalFollowSmoothness = smoothness.x;
                if (MyProCamera.VerticalFollowSmoothness != smoothness.y)
                    MyProCamera.VerticalFollowSmoothness = smoothness.y;
            }
        }

        public void ResetFollowSmoothness()
        {
            if (MyProCamera != null)
            {
                MyProCamera.HorizontalFollowSmoothness = HORIZONTAL_FOLLOW_SMOOTHNESS;
                MyProCamera.VerticalFollowSmoothness = VERTICAL_FOLLOW_SMOOTHNESS;
            }
        }

        public void AddFollowTarget(Transform target)
        {
            if (CameraFollow != null)
            {
                CameraFollow.Follow(target);
            }
        }

        public void RemoveFollowTarget(Transform target)
        {
            if (CameraFollow != null)
            {
                CameraFollow.Unfollow(target);
            }
        }

        public void ClearFollowTarget()
        {
            if (CameraFollow != null)
            {
                CameraFollow.Unfollow();
            }
        }

        public void PlayerFollowTarget()
        {
            if (CameraFollow != null)
            {
                CameraFollow.PlayerFollow();
            }
        }

        private void ResetCinematicTarget()
        {
            // Expects a player character to exist when the reward cinematic ends.
            m_cinematicTarget = CharacterManager.playerCharacter.transform;
        }

        public void SetCinematicTarget(Transform target)
        {
            m_cinematicTarget = target;
        }

        public void RefreshCinematicTarget()
        {
            if (CameraFollow != null)
            {
                // Adds the target without removing the others, so ProCamera2D frames it together
                // with any existing targets until the list is next cleared.
                CameraFollow.Follow(m_cinematicTarget);
            }
        }

        private void ResetLetterBox()
        {
            if (uiCinematicsLetterBox != null)
            {
                uiCinematicsLetterBox.EndMove();
                uiCinematicsLetterBox.ResetHeight();
            }
        }

        public void ActiveDefaultCameraTriggerBoundaries()
        {
            // Turns the default boundaries on and runs their enter logic directly, so their limits
            // apply without the target entering the trigger.
            if (defaultCameraTriggerBoundaries != null)
            {
                defaultCameraTriggerBoundaries.SetActive(true);
                defaultCameraTriggerBoundaries.ExternEnteredTrigger();
            }
        }
    }
}
