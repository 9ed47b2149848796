/*
 * Entity that sets the camera manager's zoom to TargetCameraSize with Smoothness, either at once
 * or after DelayTime, and resets the zoom on Deactivate. Both the zoom and the reset are followed
 * by ExternEnteredRewardZoomTrigger.
 */
using System.Collections;
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCameraZoom : XBehaviour, IEntity
    {
        public float TargetCameraSize;
        /// <summary>
        /// When false, TargetCameraSize is passed as a multiplier; when true it is used as an
        /// orthographic size, through the negation in Zoom.
        /// </summary>
        public bool UseSizeAsOrthographic;
        public float DelayTime;
        public float Smoothness = 1.0f;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            Apply();
        }

        public void Deactivate()
        {
            XCameraManager.Instance.ResetZoom();
            XCameraManager.Instance.ExternEnteredRewardZoomTrigger();
        }

        public void Apply()
        {
            if (DelayTime > 0.0f)
            {
                StartCoroutine(ProcessZoom());
            }
            else
            {
                Zoom();
            }
        }

        public void Execute()
        {
            Apply();
        }

        public void Release()
        {
        }

        private void Zoom()
        {
            // The size mode has to be set before SetZoom so that the target size is read in the
            // right unit.
            XCameraManager.Instance.SetZoomSizeAsMultiplier(!UseSizeAsOrthographic);
            XCameraManager.Instance.SetZoom(TargetCameraSize, Smoothness);
            XCameraManager.Instance.ExternEnteredRewardZoomTrigger();
        }

        private IEnumerator ProcessZoom()
        {
            if (DelayTime > 0.0f)
            {
                yield return new WaitForSeconds(DelayTime);
            }
            Zoom();
        }
    }
}
