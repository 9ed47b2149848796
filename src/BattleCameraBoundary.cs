/*
 * Entity that pushes its CameraBoundaryInfo to the camera manager whenever it is activated or
 * executed; Deactivate leaves the boundaries as they were.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCameraBoundary : XBehaviour, IEntity
    {
        public CameraBoundaryInfo Info;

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
            // Skipped when no camera manager instance exists, so the entity does nothing in scenes
            // without one.
            if (XCameraManager.Instance != null)
            {
                XCameraManager.Instance.SetBoundaries(Info);
            }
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
