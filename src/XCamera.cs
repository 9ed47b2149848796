/*
 * Wraps one Unity camera and its ProCamera2D components behind mostly null-guarded setters, so
 * callers can change size, draw order, offset, follow, zoom, shake and boundaries without touching
 * those components directly. OnInit records the camera's starting orthographic size, which
 * ResetOrthographicSize later restores. Boundary values come from a StageAssetData or a
 * CameraBoundaryInfo and are copied field by field into the numeric boundaries and, for stage
 * defaults, into the default trigger boundaries as well. Custom trigger boundaries are handed in
 * from outside, bound to this camera's numeric boundaries, and activated in place of the default
 * ones.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix {
	//========================================================================================================================
	// Pro Camera 사용 시 카메라 제어를 위해서 손쉽게 사용 가능하도록 정리해둔 스크립트
	//========================================================================================================================

    public class XCamera : XBehaviour
    {
        public Camera MyCamera;

        public ProCamera2D MyProCamera;
        public CameraFollowPro CameraFollow;                     // 카메라 위치 맞춤
        public CameraShakePro CameraShakePro;                    // 흔들림 효과 연출

        public ProCamera2DNumericBoundaries CameraNumericBoundaries; // 카메라 제한 범위

        /// <summary>
        /// Set only through SetCustomBoundaries; while it is null, ActiveCustomBoundaries still
        /// switches the default trigger off but activates nothing in its place.
        /// </summary>
        [SerializeField] protected XProCamera2DTriggerBoundaries customCameraTriggerBoundaries;  // 카메라 트리거 옵션 (커스텀)
        /// <summary>
        /// Filled with stage values by SetDefaultBoundaries and switched off whenever custom
        /// boundaries are activated.
        /// </summary>
        [SerializeField] protected XProCamera2DTriggerBoundaries defaultCameraTriggerBoundaries; // 카메라 트리거 옵션 (기본 - 배경 크기)
        /// <summary>
        /// Target of every zoom setter below; when it is null those setters change nothing on the
        /// zoom side.
        /// </summary>
        [SerializeField] protected XProCamera2DTriggerZoom CameraTriggerZoom; // 카메라 트리거 확대/축소 옵션

        //------------------------------
        // Private

        private float m_defaultOrthographicSize = 0f;

        //============================================================================================================
        
        protected override void OnInit () {
            base.OnInit();

            // Captured once here, so ResetOrthographicSize returns to the size the camera had at
            // init, not to a size set later through SetOrthographicSize; before init the stored
            // value is 0.
            m_defaultOrthographicSize = MyCamera.orthographicSize;
        }

        //============================================================================================================

        public void ResetOrthographicSize()
        {
            MyCamera.orthographicSize = m_defaultOrthographicSize;
        }

        public void SetOrthographicSize(float size)
        {
            MyCamera.orthographicSize = size;
        }

        public void SetPriority(float depth)
        {
            // Unity renders cameras in ascending depth, so the camera with the higher value is
            // drawn on top; the manager switches its two cameras by giving them 1 and 0.
            MyCamera.depth = depth;
        }

        public virtual void SetCameraActive(bool value)
        {
            if (MyCamera != null)
            {
                MyCamera.enabled = value;
            }
        }

        public void SetCustomOffset(Vector2 offset)
        {
            MyProCamera.OffsetX = offset.x;
            MyProCamera.OffsetY = offset.y;
        }

        public void SetEnableFollow(bool value)
        {
            // Disabling turns off the follow component and empties the ProCamera2D target list;
            // enabling only turns the component back on, and nothing here re-adds any targets.
            if (CameraFollow != null)
            {
                CameraFollow.enabled = value;
            }

            if (MyProCamera != null)
            {
                // CameraFollow & RemoveAllCameraTargets 사용 시 MyProCamera.CameraTargets.Count가 0이하가 되어서 에러 발생
                if (value == false)
                {
                    MyProCamera.RemoveAllCameraTargets(0f);
                }
            }
        }

        public void SetZoom(float targetZoom)
        {
            if (CameraTriggerZoom != null)
            {
                // The one-argument overload always uses smoothness 1; use the two-argument form
                // for any other value.
                CameraTriggerZoom.TargetZoom = targetZoom;
                CameraTriggerZoom.ZoomSmoothness = 1f;
            }
        }
        public void SetZoom(float targetZoom, float smoothness)
        {
            if (CameraTriggerZoom != null)
            {
                CameraTriggerZoom.TargetZoom = targetZoom;
                CameraTriggerZoom.ZoomSmoothness = smoothness;
            }
        }
        public void SetZoomSizeAsMultiplier(bool value)
        {
            if (CameraTriggerZoom != null)
            {
                CameraTriggerZoom.SetSizeAsMultiplier = value;
            }
        }

        public void ResetZoom()
        {
            // Resets the cached start size, then aims the trigger at zoom 1 with smoothness 1; the
            // two null checks are independent, so either part still runs if the other component is
            // missing.
            if (MyProCamera != null)
            {
                // ProCamera 확대/축소 캐싱 값 초기화
                MyProCamera.ResetStartSize(Vector2.zero);
            }
            if (CameraTriggerZoom != null)
            {
                CameraTriggerZoom.TargetZoom = 1f;
                CameraTriggerZoom.ZoomSmoothness = 1f;
            }
        }

        public void ExternEnteredRewardZoomTrigger()
        {
            // Same cache reset as ResetZoom, but instead of writing a target it runs the zoom
            // trigger's entry handling, keeping whatever TargetZoom and smoothness were set
            // before.
            if (MyProCamera != null)
            {
                // ProCamera 확대/축소 캐싱 값 초기화
                MyProCamera.ResetStartSize(Vector2.zero);
            }
            if (CameraTriggerZoom != null)
            {
                CameraTriggerZoom.ExternEnteredTrigger();
            }
        }

        public void Shake(CameraShakePro.ShakeNames shakeName)
        {
            // Without a shake component this call has no effect.
            if (CameraShakePro != null)
            {
                CameraShakePro.Shake(shakeName);
            }
        }

        //============================================================================================================

        public void SetBoundaries(StageAssetData stageAssetData)
        {
            // When the stage turns boundaries off, only the enabled flag changes; the limits
            // written earlier stay on the component.
            if (stageAssetData.UseCameraBoundaries == true)
            {
                if (CameraNumericBoundaries != null)
                {
                    CameraNumericBoundaries.enabled = true;
                    CameraNumericBoundaries.UseTopBoundary = stageAssetData.UseTopBoundary;
                    CameraNumericBoundaries.UseBottomBoundary = stageAssetData.UseBottomBoundary;
                    CameraNumericBoundaries.UseLeftBoundary = stageAssetData.UseLeftBoundary;
                    CameraNumericBoundaries.UseRightBoundary = stageAssetData.UseRightBoundary;
                    CameraNumericBoundaries.BottomBoundary = stageAssetData.BottomBoundary;
                    CameraNumericBoundaries.TopBoundary = stageAssetData.TopBoundary;
                    CameraNumericBoundaries.LeftBoundary = stageAssetData.LeftBoundary;
                    CameraNumericBoundaries.RightBoundary = stageAssetData.RightBoundary;
                }
            }
            else
            {
                if (CameraNumericBoundaries != null)
                {
                    CameraNumericBoundaries.enabled = false;
                }
            }
        }
        public void SetBoundaries(CameraBoundaryInfo info)
        {
            // Same field mapping as the StageAssetData overload, fed from a CameraBoundaryInfo
            // instead.
            if (info.UseCameraBoundaries == true)
            {
                if (CameraNumericBoundaries != null)
                {
                    CameraNumericBoundaries.enabled = true;
                    CameraNumericBoundaries.UseTopBoundary = info.UseTopBoundary;
                    CameraNumericBoundaries.UseBottomBoundary = info.UseBottomBoundary;
                    CameraNumericBoundaries.UseLeftBoundary = info.UseLeftBoundary;
                    CameraNumericBoundaries.UseRightBoundary = info.UseRightBoundary;
                    CameraNumericBoundaries.BottomBoundary = info.BottomBoundary;
                    CameraNumericBoundaries.TopBoundary = info.TopBoundary;
                    CameraNumericBoundaries.LeftBoundary = info.LeftBoundary;
                    CameraNumericBoundaries.RightBoundary = info.RightBoundary;
                }
            }
            else
            {
                if (CameraNumericBoundaries != null)
                {
                    CameraNumericBoundaries.enabled = false;
                }
            }
        }

        public void SetDefaultBoundaries(StageAssetData stageAssetData)
        {
            // Runs the numeric setup first, so the numeric boundaries and the default trigger end
            // up holding the same stage limits.
            SetBoundaries(stageAssetData);

            if (stageAssetData.UseCameraBoundaries == true)
            {
                // When the stage turns boundaries off, the default trigger keeps whatever values
                // it held before.
                if (defaultCameraTriggerBoundaries != null)
                {
                    defaultCameraTriggerBoundaries.UseTopBoundary = stageAssetData.UseTopBoundary;
                    defaultCameraTriggerBoundaries.UseBottomBoundary = stageAssetData.UseBottomBoundary;
                    defaultCameraTriggerBoundaries.UseLeftBoundary = stageAssetData.UseLeftBoundary;
                    defaultCameraTriggerBoundaries.UseRightBoundary = stageAssetData.UseRightBoundary;
                    defaultCameraTriggerBoundaries.BottomBoundary = stageAssetData.BottomBoundary;
                    defaultCameraTriggerBoundaries.TopBoundary = stageAssetData.TopBoundary;
                    defaultCameraTriggerBoundaries.LeftBoundary = stageAssetData.LeftBoundary;
                    defaultCameraTriggerBoundaries.RightBoundary = stageAssetData.RightBoundary;
                    // Setup is called last, after every flag and limit has been written, so it
                    // sees the complete new set of values.
                    defaultCameraTriggerBoundaries.Setup();
                }
            }
        }
        
        public void SetCustomBoundaries(XProCamera2DTriggerBoundaries boundaries)
        {
            // Stored even when null, which drops any custom trigger set earlier.
            customCameraTriggerBoundaries = boundaries;
            if (customCameraTriggerBoundaries != null)
            {
                // Binds the trigger to this camera's numeric boundaries; if the same trigger
                // object is given to several cameras, the last call decides which component it
                // points at.
                customCameraTriggerBoundaries.NumericBoundaries = CameraNumericBoundaries;
            }
        }

        public void ActiveCustomBoundaries()
        {
            // The default trigger is switched off first, so the default and custom boundaries are
            // never both left active by this call.
            DeactiveDefaultCameraTriggerBoundaries();

            if (customCameraTriggerBoundaries != null)
            {
                customCameraTriggerBoundaries.SetActive(true);

                // Called after SetActive(true), so the trigger is already active when its entry
                // handling runs.
                customCameraTriggerBoundaries.ExternEnteredTrigger();
            }
        }

        //------------------------------
        // Protected

        protected void DeactiveDefaultCameraTriggerBoundaries()
        {
            if (defaultCameraTriggerBoundaries != null)
            {
                defaultCameraTriggerBoundaries.SetActive(false);
            }
        }

        //============================================================================================================

    }
}
