using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// Walks (or, for a flying character, flies) its owner through the points of Path one after
    /// another, steering the physics input each physics step, and reports when the last point
    /// is reached.
    /// </summary>
    public class PathController : XBehaviour
    {
        public Character Owner;
        public PositionGroup Path;

        /// <summary>
        /// How close the owner must come to a point for it to count as reached.
        /// </summary>
        public float ArriveDistance = 0.2f;

        public bool IsMoving;

        private int m_pointIndex;
        private UnityAction m_onCompleted;

        protected override void OnInit()
        {
            base.OnInit();

            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<Character>();
            }
        }

        /// <summary>
        /// Starts from the first point of the path. Without a path it completes at once.
        /// </summary>
        public void StartMove(UnityAction onCompleted = null)
        {
            m_onCompleted = onCompleted;
            m_pointIndex = 0;

            if (Path == null || Path.Length == 0 || Owner == null || Owner.physicsController == null)
            {
                Complete();
                return;
            }

            IsMoving = true;
        }

        /// <summary>
        /// Stops where the owner is; the completed callback is dropped.
        /// </summary>
        public void StopMove()
        {
            if (IsMoving && Owner != null && Owner.physicsController != null)
            {
                Owner.physicsController.SetDirectionalInput(0f, 0f);
            }

            IsMoving = false;
            m_onCompleted = null;
        }

        private void FixedUpdate()
        {
            if (!IsMoving)
            {
                return;
            }

            // Local points are offsets from the path object.
            Vector3 target = Path.UseLocalPosition
                ? Path.position + Path.FindLocalPositionAt(m_pointIndex)
                : Path.FindWorldPositionAt(m_pointIndex);
            Vector3 diff = target - Owner.position;

            bool flying = Owner.physicsController.IsFlying;
            float distance = flying ? ((Vector2)diff).magnitude : Mathf.Abs(diff.x);

            if (distance <= ArriveDistance)
            {
                m_pointIndex++;
                if (m_pointIndex >= Path.Length)
                {
                    Owner.physicsController.SetDirectionalInput(0f, 0f);
                    Complete();
                }

                return;
            }

            if (flying)
            {
                Vector2 direction = ((Vector2)diff).normalized;
                Owner.physicsController.SetDirectionalInput(direction.x, direction.y);
            }
            else
            {
                Owner.physicsController.SetDirectionalInput(Mathf.Sign(diff.x), 0f);
            }
        }

        private void Complete()
        {
            IsMoving = false;

            UnityAction onCompleted = m_onCompleted;
            m_onCompleted = null;

            if (onCompleted != null)
            {
                onCompleted.Invoke();
            }
        }
    }
}
