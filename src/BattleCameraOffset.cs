/*
 * Entity that has the camera manager blend the camera offset from FromOffset to ToOffset over
 * Duration when activated, and restores the default offset on Deactivate; Execute does nothing.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCameraOffset : XBehaviour, IEntity
    {
        public Vector2 FromOffset;
        public Vector2 ToOffset;
        public float Duration;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            Apply();
        }

        public void Deactivate()
        {
            // Guarded like Apply, so deactivation does nothing when no camera manager exists.
            if (XCameraManager.Instance != null)
            {
                XCameraManager.Instance.ApplyDefaultOffset();
            }
        }

        public void Apply()
        {
            if (XCameraManager.Instance != null)
            {
                XCameraManager.Instance.StartApplyOffset(FromOffset, ToOffset, Duration);
            }
        }

        public void Execute()
        {
        }

        public void Release()
        {
        }
    }
}
