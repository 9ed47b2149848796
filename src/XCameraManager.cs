/*
 * Coordinates a main camera and a black-and-white camera so that size, offset, shake, follow, zoom
 * and boundary changes reach both, mostly through null-guarded forwarding calls. It registers
 * itself in the static Instance on init and fills missing camera references from its own children.
 * Which camera is visible is decided by swapping depth between 1 and 0, either for a fixed time or
 * after a background fade, with global events announcing each switch. Timed work runs in
 * coroutines whose handles are kept, so a new offset request stops a running offset animation and
 * a switch request is refused while a switch is running; offset animation locks character input
 * until it finishes or is stopped.
 */
using System.Collections;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.ProCamera;

namespace ObmeRix {

    //========================================================================================================================
    // Pro Camera 사용 시 카메라 제어를 위해서 손쉽게 사용 가능하도록 정리해둔 스크립트
    //========================================================================================================================

    public class XCameraManager : XBehaviour
    {

        /// <summary>
        /// Set in OnInit; if several managers initialize, Instance refers to whichever did so last.
        /// </summary>
        public static XCameraManager Instance;

        public XMainCamera MainCamera;
        
        public XBlackNWhiteCamera BlackNWhiteCamera;   // 흑백전환 카메라

        //------------------------------
        // Private

        protected Coroutine m_coroutineSwitchCamera = null;

        /// <summary>
        /// Written by SetDefaultOffset and applied by ApplyDefaultOffset; it stays zero until set.
        /// </summary>
        protected Vector2 m_defaultCameraOffset = Vector2.zero;

        /// <summary>
        /// Handle of the running offset animation, or null; the animation clears it when it
        /// finishes, and every offset call stops it before doing its own work.
        /// </summary>
        protected Coroutine m_coroutineOffset = null;

        //============================================================================================================

        protected override void OnInit () {
            base.OnInit();

            Instance = this;

            if (MainCamera == null) {
                // Only missing references are looked up; GetComponentInChildren checks this object
                // and its children and returns the first match on an active GameObject, or null.
                MainCamera = GetComponentInChildren<XMainCamera>();
            }
            if (BlackNWhiteCamera == null) {
                BlackNWhiteCamera = GetComponentInChildren<XBlackNWhiteCamera>();
            }
        }

        //============================================================================================================

        public void SetOrthographicSize(float orthographicSize)
        {
            if (MainCamera != null)
            {
                // Both cameras receive the same size, so switching between them does not change
                // the visible scale.
                MainCamera.SetOrthographicSize(orthographicSize);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetOrthographicSize(orthographicSize);
            }
        }

        public void ResetOrthographicSize()
        {
            if (MainCamera != null)
            {
                MainCamera.ResetOrthographicSize();
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.ResetOrthographicSize();
            }
        }

        //============================================================================================================
        // 카메라 Offset 값 제어
        //============================================================================================================

        public void SetDefaultOffset(Vector2 offset)
        {
            m_defaultCameraOffset = offset;
        }

        public void ApplyDefaultOffset()
        {
            // Stopping the coroutine skips its own UnlockCharacterInput call, so the lock it took
            // is released here before it is stopped; ApplyOffset and StartApplyOffset repeat the
            // same steps.
            if (m_coroutineOffset != null)
            {
                GameOption.UnlockCharacterInput();
                StopCoroutine(m_coroutineOffset);
                m_coroutineOffset = null;
            }

            if (MainCamera != null)
            {
                // Both cameras get the default offset here, and any running animation has already
                // been stopped so it cannot overwrite this value on its next frame.
                MainCamera.SetCustomOffset(m_defaultCameraOffset);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetCustomOffset(m_defaultCameraOffset);
            }
        }

        public void ApplyOffset(Vector2 offset)
        {
            if (m_coroutineOffset != null)
            {
                GameOption.UnlockCharacterInput();
                StopCoroutine(m_coroutineOffset);
                m_coroutineOffset = null;
            }

            if (MainCamera != null)
            {
                MainCamera.SetCustomOffset(offset);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetCustomOffset(offset);
            }
        }

        public void StartApplyOffset(Vector2 origin, Vector2 target, float duration)
        {
            if (m_coroutineOffset != null)
            {
                GameOption.UnlockCharacterInput();
                StopCoroutine(m_coroutineOffset);
                m_coroutineOffset = null;
            }

            // The negated comparison sends zero, negative and NaN durations to the instant path;
            // for example, duration 0 sets the target at once and takes no input lock.
            if (!(duration > 0f))
            {
                MainCamera.SetCustomOffset(target);
                return;
            }

            // The handle is stored so a later offset call can stop this animation and release its
            // input lock.
            m_coroutineOffset = StartCoroutine(ProcessApplyOffset(origin, target, duration));
        }

        private IEnumerator ProcessApplyOffset(Vector2 origin, Vector2 target, float duration)
        {
            // Input stays locked for the whole animation and is unlocked either at its end or by
            // whichever offset call stops it.
            GameOption.LockCharacterInput();

            float diffX = target.x - origin.x;
            float diffY = target.y - origin.y;
            float elapsedTime = 0f;

            // Each step first waits a frame, so the first offset is written one frame after the
            // call; interpolation is linear, e.g. origin (0,0), target (2,4), duration 1 and 0.25
            // s elapsed give (0.5,1).
            while (duration > elapsedTime)
            {
                yield return null;

                elapsedTime += Time.deltaTime;

                Vector2 offset = new Vector2(diffX, diffY);
                offset *= elapsedTime / duration;

                MainCamera.SetCustomOffset(origin + offset);
            }

            // Snaps to the exact target, overwriting any overshoot from the last step (e.g. ratio
            // 1.02) in the same frame.
            MainCamera.SetCustomOffset(target);

            GameOption.UnlockCharacterInput();
            // Cleared last, after unlocking, so a following offset call does not unlock input a
            // second time.
            m_coroutineOffset = null;
        }

        //============================================================================================================
        // Camera Functions
        //============================================================================================================

        // Camera > Shake

        public void Shake(CameraShakePro.ShakeNames shakeName)
        {
            if (MainCamera != null)
            {
                MainCamera.Shake(shakeName);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.Shake(shakeName);
            }
        }

        // Camera > Follow

        public void SetFollow(Transform target)
        {
            if (MainCamera != null)
            {
                // Follow is only called on cameras that have a follow component; the target is
                // passed through as given, null included.
                if (MainCamera.CameraFollow != null)
                {
                    MainCamera.CameraFollow.Follow(target);
                }
            }
            if (BlackNWhiteCamera != null)
            {
                if (BlackNWhiteCamera.CameraFollow != null)
                {
                    BlackNWhiteCamera.CameraFollow.Follow(target);
                }
            }
        }
        public void SetEnableFollow(bool value)
        {
            if (MainCamera != null)
            {
                // Passing false also empties each camera's ProCamera2D target list, as
                // XCamera.SetEnableFollow does.
                MainCamera.SetEnableFollow(value);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetEnableFollow(value);
            }
        }

        // Camera > Zoom

        public void SetZoom(float targetZoom, float smoothness)
        {
            if (MainCamera != null)
            {
                MainCamera.SetZoom(targetZoom, smoothness);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetZoom(targetZoom, smoothness);
            }
        }
        public void SetZoomSizeAsMultiplier(bool value)
        {
            if (MainCamera != null)
            {
                MainCamera.SetZoomSizeAsMultiplier(value);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetZoomSizeAsMultiplier(value);
            }
        }
        public void ResetZoom()
        {
            if (MainCamera != null)
            {
                MainCamera.ResetZoom();
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.ResetZoom();
            }
        }
        public void ExternEnteredRewardZoomTrigger()
        {
            if (MainCamera != null)
            {
                MainCamera.ExternEnteredRewardZoomTrigger();
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.ExternEnteredRewardZoomTrigger();
            }
        }

        // Camera > Boundaries

        public void SetDefaultBoundaries(StageAssetData stageAssetData)
        {
            if (MainCamera != null)
            {
                MainCamera.SetDefaultBoundaries(stageAssetData);
            }
            if (BlackNWhiteCamera != null)
            {
                BlackNWhiteCamera.SetDefaultBoundaries(stageAssetData);
            }
        }

        public void SetBoundaries(CameraBoundaryInfo info)
        {
            // Both cameras must be set here, as these boundary calls are made without null checks.
            MainCamera.SetBoundaries(info);
            BlackNWhiteCamera.SetBoundaries(info);
        }

        public void SetCustomBoundaries(XProCamera2DTriggerBoundaries triggerBoundaries)
        {
            // The same trigger object goes to both cameras, so after these two calls its
            // NumericBoundaries refers to the black-and-white camera's component.
            MainCamera.SetCustomBoundaries(triggerBoundaries);
            BlackNWhiteCamera.SetCustomBoundaries(triggerBoundaries);
        }

        public void EnterCustomBoundaries()
        {
            MainCamera.ActiveCustomBoundaries();
            BlackNWhiteCamera.ActiveCustomBoundaries();
        }

        //============================================================================================================
        // CameraPriority 변경을 통한 카메라 전환
        //============================================================================================================

        // 메인 카메라가 노출되어 있도록 전환
        private void ActivateMainCamera()
        {
            // Needs both cameras; if either is missing, no depth changes and no event is sent.
            if (MainCamera != null && BlackNWhiteCamera != null)
            {
                MainCamera.SetPriority(1f);
                BlackNWhiteCamera.SetPriority(0f);

                // Sent only after both depths are set, so listeners see the final draw order.
                GlobalEvent.Send(GlobalEventType.CAMERA_BLACK_WHITE_DISABLED);
            }
        }

        // 흑백 카메라가 노출되어 있도록 전환
        private void ActivateBlackNWhiteCamera()
        {
            if (MainCamera != null && BlackNWhiteCamera != null)
            {
                MainCamera.SetPriority(0f);
                BlackNWhiteCamera.SetPriority(1f);

                GlobalEvent.Send(GlobalEventType.CAMERA_BLACK_WHITE_ENABLED);
            }
        }

        // 카메라 배경색상
        public void SetBackgroundColor(Color color)
        {
            if (BlackNWhiteCamera != null)
            {
                // Only the black-and-white camera's background is changed; the main camera's is
                // left as it is.
                BlackNWhiteCamera.SetBackgroundColor(color);
            }
        }

        //============================================================================================================

        public void ActivateBlackNWhiteCamera(float duration)
        {
            ActivateBlackNWhiteCamera(duration, 0f, null, null);
        }

        public void ActivateBlackNWhiteCamera(float duration, float delay, XEvent OnDelay = null, XEvent OnComplete = null)
        {
            // A request made while a switch is running is ignored rather than queued or restarted,
            // so its OnDelay and OnComplete never fire.
            if (m_coroutineSwitchCamera == null)
            {
                m_coroutineSwitchCamera = StartCoroutine(ProcessSwitchCamera(duration, delay, OnDelay, OnComplete));
            }
        }

        private IEnumerator ProcessSwitchCamera(float duration, float delay, XEvent OnDelay, XEvent OnComplete)
        {
            // A delay of about zero skips both the wait and OnDelay, so OnDelay fires only when
            // there is a real delay.
            if (Mathf.Approximately(0f, delay) == false)
            {
                yield return new WaitForSeconds(delay);

                if (OnDelay != null)
                {
                    OnDelay.Invoke();
                }
            }

            ActivateBlackNWhiteCamera();

            // After duration the main camera is restored automatically, and only then does
            // OnComplete run.
            yield return new WaitForSeconds(duration);

            ActivateMainCamera();

            if (OnComplete != null)
            {
                OnComplete.Invoke();
            }
            // Cleared last, so new switch requests are accepted again only after OnComplete has
            // run.
            m_coroutineSwitchCamera = null;
        }

        // 현재 보이는 카메라를 다시 메인 카메라로 돌림

        public void FadeInBlackNWhiteCamera(float delayTime, float fadeTime, float duration)
        {
            // This fade neither checks nor sets the switch coroutine handle, so it can run at the
            // same time as ActivateBlackNWhiteCamera(duration) and is not blocked by it.
            StartCoroutine(ProcessFadeInBlackNWhiteCamera(delayTime, fadeTime, duration));
        }

        private IEnumerator ProcessFadeInBlackNWhiteCamera(float delayTime, float fadeTime, float duration)
        {
            if (Mathf.Approximately(0f, delayTime) == false)
            {
                yield return new WaitForSeconds(delayTime);
            }

            // The fade keeps RGB at white and raises only alpha: startColor plus alphaColor times
            // the clamped ratio, e.g. fadeTime 2 with 0.5 s elapsed gives alpha 0.25.
            Color startColor = new Color(1f, 1f, 1f, 0f);
            Color alphaColor = new Color(0f, 0f, 0f, 1f);

            // The black-and-white camera is brought on top with a fully transparent background
            // before the first fade step.
            SetBackgroundColor(startColor);
            ActivateBlackNWhiteCamera();

            float elaspedTime = 0f;
            // One WaitForEndOfFrame instance is reused for every step instead of creating a new
            // one each frame.
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (elaspedTime < fadeTime)
            {
                yield return wait;

                elaspedTime += Time.deltaTime;

                Color alphed = startColor + alphaColor * Mathf.Clamp01(elaspedTime / fadeTime);
                SetBackgroundColor(alphed);
            }

            // Ends exactly at opaque white even when the last ratio fell short, and also covers a
            // fadeTime of zero or less, where the loop never runs.
            SetBackgroundColor(Color.white);

            // With a duration of about zero the main camera returns in the same frame the fade
            // ends.
            if (Mathf.Approximately(0f, duration) == false)
            {
                yield return new WaitForSeconds(duration);
            }

            ActivateMainCamera();
        }

        //============================================================================================================

    }
}
