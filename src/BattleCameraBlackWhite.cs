/*
 * Entity that asks the camera manager to switch to the black-and-white camera using Duration and
 * Delay; Activate and Execute both trigger it, and Deactivate does nothing.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;

namespace ObmeRix
{
    public class BattleCameraBlackWhite : XBehaviour, IEntity
    {
        public float Duration;
        public float Delay;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            Apply();
        }

        public void Deactivate()
        {
        }

        public void Apply()
        {
            XCameraManager.Instance.ActivateBlackNWhiteCamera(Duration, Delay);
        }

        public void Execute()
        {
            Apply();
        }

        public void Release()
        {
        }
    }
}
