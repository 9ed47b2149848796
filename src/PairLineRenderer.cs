/*
 * Draws a two-point line between two assigned transforms and re-reads their world positions every
 * frame through the RefreshPositions hook that XLineRenderer.Update calls, so the line follows
 * both ends as they move. Instances come from a Lean pool, and Despawn hands the object back to
 * ResourceManager.
 */
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 두 개의 요소를 연결하는 이펙트
    /// </summary>
    public class PairLineRenderer : XLineRenderer, Lean.Pool.IPoolable
    {
        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        public void Despawn()
        {
            ResourceManager.Despawn(gameObject, Time.deltaTime);
        }

        public Transform StartingPoint;
        public Transform ArrivalPoint;

        public void SetPoints(Transform start, Transform arrive)
        {
            StartingPoint = start;
            ArrivalPoint = arrive;
        }

        protected override void RefreshPositions()
        {
            base.RefreshPositions();

            // If either endpoint or the LineRenderer is missing, the line keeps whatever points it
            // already had.
            if (StartingPoint == null)
            {
                return;
            }

            if (ArrivalPoint == null)
            {
                return;
            }

            if (LineRenderer == null)
            {
                return;
            }

            LineRenderer.positionCount = 2;

            Vector3[] positions = { StartingPoint.position, ArrivalPoint.position };
            LineRenderer.SetPositions(positions);
        }
    }
}
