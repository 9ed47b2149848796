/*
 * Entity that moves the main camera vertically to TargetCameraPosition.y over Duration, either
 * immediately or after DelayTime, and resets the camera position on Deactivate. Only the y
 * component of the target is used.
 */
using System.Collections;
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCameraMove : XBehaviour, IEntity
    {
        public Vector3 TargetCameraPosition;
        public float Duration;
        public float DelayTime;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            Apply();
        }

        public void Deactivate()
        {
            XMainCamera.Instance.ResetPosition();
        }

        public void Apply()
        {
            // Activate and Execute both route here, so each call starts a new move, and with a
            // delay each call starts its own coroutine.
            if (DelayTime > 0.0f)
            {
                StartCoroutine(ProcessMove());
            }
            else
            {
                Move();
            }
        }

        public void Execute()
        {
            Apply();
        }

        public void Release()
        {
        }

        private void Move()
        {
            XMainCamera.Instance.MoveY(TargetCameraPosition.y, Duration);
        }

        private IEnumerator ProcessMove()
        {
            if (DelayTime > 0.0f)
            {
                yield return new WaitForSeconds(DelayTime);
            }
            Move();
        }
    }
}
