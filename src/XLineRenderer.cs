/*
 * Calls the overridable RefreshPositions from Update every frame; the base version does nothing,
 * so subclasses set the line points.
 */
using UnityEngine;

namespace ObmeRix
{
    [RequireComponent(typeof(LineRenderer))]
    public class XLineRenderer : XBehaviour
    {
        public LineRenderer LineRenderer;
        public bool UseRefreshPerFrame;

        private void Update()
        {
            RefreshPositions();
        }

        protected virtual void RefreshPositions()
        {
        }
    }
}
