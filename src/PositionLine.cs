/*
 * Draws a two-point line from this object's own position to a given point and toggles its
 * visibility; each call is ignored when no LineRenderer is assigned.
 */
using UnityEngine;

namespace ObmeRix
{
    public class PositionLine : XBehaviour
    {
        public LineRenderer LineRenderer;

        /// <summary>
        /// Line을 그을 대상 위치
        /// </summary>
        public void SetLinePositions(Vector3 next)
        {
            if (this.LineRenderer != null)
            {
                LineRenderer.SetPositions(new Vector3[] { this.transform.position, next });
            }
        }

        /// <summary>
        /// Line을 즉시 사라지게
        /// </summary>
        public void SetEnabledLineRenderer(bool enabled)
        {
            if (this.LineRenderer != null)
            {
                this.LineRenderer.enabled = enabled;
            }
        }
    }
}
