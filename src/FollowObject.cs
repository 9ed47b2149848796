/*
 * Moves this object toward a followed Transform by a fixed distance each physics step. It aims at
 * the target's position plus a per-instance offset and stops once inside MinDistanceToOwner.
 * SetOffset computes that offset, either random within RandomAreaSize or IntervalOffset scaled by
 * a slot index. Every step reads that offset. SetFollowing stores the target and the direction
 * callback and takes one step immediately, FixedUpdate repeats the step while a target is set, and
 * ResetFollowing stops it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    public class FollowObject : XBehaviour {
        public float AccelerationTimeAirborne {
            get {
                return Data.JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_ACCELERATION_TIME_AIRBORNE);
            }
        }
        public float AccelerationTimeGrounded {
            get {
                return Data.JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_ACCELERATION_TIME_GROUNDED);
            }
        }

        /// <summary>
        /// Stop radius, measured in three dimensions to the target position plus the offset, not to
        /// the target itself.
        /// </summary>
        public float MinDistanceToOwner = 1.0f;

        [SerializeField]
        private Transform       m_following;
        public float            MoveSpeed = 1.0f;
        private float           m_smoothTime;
        private float           m_distanceBetweenFollowing;

        private float targetVelocityX;
        private float targetVelocityY;
        private float m_velocityXSmoothing;
        private float m_velocityYSmoothing;
        private bool m_facingRight;

        public Vector2          Velocity;

        public bool             RandomAreaOffset;
        public Vector2          RandomAreaSize;
        public Vector2          IntervalOffset;

        private int             m_index;
        private Vector3         m_offset;
        private UnityAction<bool> OnDirectionCallback;

        /// <summary>
        /// The random branch takes absolute values, so a negative RandomAreaSize still gives a
        /// symmetric range. The interval branch spaces slots evenly, e.g. IntervalOffset (0.5, 0)
        /// with index 3 gives (1.5, 0). The Vector2 result leaves the offset's z at 0.
        /// </summary>
        public void SetOffset(int index) {
            m_index = index;
            if (RandomAreaOffset) {
                var offsetX = UnityEngine.Random.Range(-Mathf.Abs(RandomAreaSize.x), Mathf.Abs(RandomAreaSize.x));
                var offsetY = UnityEngine.Random.Range(-Mathf.Abs(RandomAreaSize.y), Mathf.Abs(RandomAreaSize.y));
                m_offset = new Vector2(offsetX, offsetY);
            } else {
                m_offset = IntervalOffset * index;
            }
        }

        /// <summary>
        /// The immediate DoFollowing call moves the object in the same call, before the next
        /// FixedUpdate. It uses whatever offset SetOffset last stored.
        /// </summary>
        public void SetFollowing(Transform target, UnityAction<bool> onDirection) {
            m_following = target;
            OnDirectionCallback = onDirection;
            DoFollowing();
        }

        /// <summary>
        /// With the target null, FixedUpdate returns early, so the object stays where it is.
        /// </summary>
        public void ResetFollowing() {
            m_following = null;
        }

        private void DoFollowing2() {
            if (Mathf.Approximately(0.0f, MoveSpeed)) {
                return;
            }
            m_smoothTime = AccelerationTimeAirborne;
            Vector3 direction = (m_following.position + m_offset - this.position).normalized;

            m_distanceBetweenFollowing = Vector2.Distance(m_following.position + m_offset, this.position);
            targetVelocityX = direction.x;
            targetVelocityY = direction.y;
            if (MinDistanceToOwner < m_distanceBetweenFollowing) {
                targetVelocityX *= MoveSpeed;
                targetVelocityY *= MoveSpeed;

                float acceration = Data.JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_ACCELERATION_FOLLOWING);
                if (acceration > 0.0f) {
                    targetVelocityX *= MoveSpeed * acceration;
                    targetVelocityY *= MoveSpeed * acceration;
                }
            }

            Velocity.x = Mathf.SmoothDamp(Velocity.x, targetVelocityX, ref m_velocityXSmoothing, m_smoothTime);
            Velocity.y = Mathf.SmoothDamp(Velocity.y, targetVelocityY, ref m_velocityYSmoothing, m_smoothTime);

            var translate = Velocity * Time.fixedDeltaTime;
            if (translate.magnitude <= m_distanceBetweenFollowing) {
                if (OnDirectionCallback != null) {
                    if (0.0f < Velocity.x) {
                        if (m_facingRight != true) {
                            m_facingRight = true;
                            m_offset = new Vector2(-m_offset.x, m_offset.y);
                            OnDirectionCallback(m_facingRight);
                        }
                    } else {
                        if (m_facingRight != false) {
                            m_facingRight = false;
                            m_offset = new Vector2(-m_offset.x, m_offset.y);
                            OnDirectionCallback(m_facingRight);
                        }
                    }
                }
                transform.Translate(translate);
            } else {
                position = m_following.position + m_offset;
            }
        }

        /// <summary>
        /// Each step has the same length regardless of remaining distance, because the direction is
        /// normalized. When the object already sits on the aim point, the normalized vector is
        /// zero, but the distance check fails first, so nothing moves.
        /// </summary>
        private void DoFollowing() {
            if (m_following != null) {
                Vector3 dirToFollowing = m_following.position + m_offset - this.position;
                dirToFollowing.Normalize();
                // Translate is done in world space, so each step is MoveSpeed ×
                // fixedDeltaTime along the world direction, e.g. 1 × 0.02 = 0.02 units.
                if (MinDistanceToOwner < Vector3.Distance(m_following.position + m_offset, this.position)) {
                    transform.Translate(dirToFollowing * Time.fixedDeltaTime * MoveSpeed, Space.World);
                }
            }
        }

        /// <summary>
        /// Moves only in the physics loop, so the speed per second follows MoveSpeed while the step
        /// size follows the fixed timestep.
        /// </summary>
        private void FixedUpdate() {
            if (m_following == null) {
                return;
            }
            DoFollowing();
        }
    }
}
