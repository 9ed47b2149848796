using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// Moves its box by a displacement and stops it at whatever on collisionMask lies in the way,
    /// keeping skinWidth of air. Platforms tagged Through only hold from above, and not at all
    /// while platforms are ignored (flying characters, down jumps, some force velocities). After
    /// each Move the flags tell what the box touches: ground, ceiling, walls on either side, and,
    /// with UseCheckFrontGround, whether there is floor just past each bottom corner.
    /// </summary>
    public class CollisionController : RaycastController {
        public bool UseCheckFrontGround;
        public float FrontGroundCheckDistance = 0.5f;

        public bool IsGrounded;
        public bool IsCelling;
        public bool IsLeftCollision;
        public bool IsRightCollision;
        public bool IsSlippery;
        public bool IsFrontLeftGround;
        public bool IsFrontRightGround;

        /// <summary>
        /// What the box stands on (or, while rising, what it bumped into above).
        /// </summary>
        public Collider2D VerticalCollision;
        public Collider2D HorizontalCollision;

        private bool m_defaultIgnorePlatform;
        private bool m_ignorePlatform;
        private float m_ignorePlatformEndTime;

        public bool IsIgnorePlatform {
            get { return m_defaultIgnorePlatform || m_ignorePlatform || Time.time < m_ignorePlatformEndTime; }
        }

        /// <summary>
        /// True while the box stands on a Through platform, which a down jump can drop through.
        /// </summary>
        public bool IsOnThroughPlatform {
            get { return IsGrounded && VerticalCollision != null && GameTag.CompareTag(VerticalCollision, GameTags.Through); }
        }

        protected override void OnInit() {
            base.OnInit();

            // Without a mask set, the box collides with the level (the Collision layer).
            if (collisionMask == 0) {
                collisionMask = GameLayer.Mask.Collision;
            }
        }

        /// <summary>
        /// Flying characters never stand on Through platforms.
        /// </summary>
        public void SetDefaultIgnorePlatform(bool ignore) {
            m_defaultIgnorePlatform = ignore;
        }

        public void SetIgnorePlatform(bool ignore) {
            m_ignorePlatform = ignore;
        }

        /// <summary>
        /// Ignores Through platforms for a while, long enough to fall through one.
        /// </summary>
        public void IgnorePlatformForSeconds(float seconds) {
            m_ignorePlatformEndTime = Time.time + seconds;
        }

        public void ResetCollisions() {
            IsGrounded = false;
            IsCelling = false;
            IsLeftCollision = false;
            IsRightCollision = false;
            IsSlippery = false;
            IsFrontLeftGround = false;
            IsFrontRightGround = false;
            VerticalCollision = null;
            HorizontalCollision = null;
        }

        /// <summary>
        /// Moves the box by moveAmount as far as it can go and returns the displacement made.
        /// standingOnPlatform keeps it grounded while a moving platform carries it.
        /// </summary>
        public Vector2 Move(Vector2 moveAmount, bool standingOnPlatform = false) {
            UpdateRaycastOrigins();
            ResetCollisions();

            if (boxCollider == null) {
                position += new Vector3(moveAmount.x, moveAmount.y);
                return moveAmount;
            }

            if (!Mathf.Approximately(moveAmount.x, 0f)) {
                HorizontalCollisions(ref moveAmount);
            }

            VerticalCollisions(ref moveAmount);

            position += new Vector3(moveAmount.x, moveAmount.y);

            if (standingOnPlatform) {
                IsGrounded = true;
            }

            if (UseCheckFrontGround) {
                CheckFrontGround();
            }

            return moveAmount;
        }

        private void HorizontalCollisions(ref Vector2 moveAmount) {
            float directionX = Mathf.Sign(moveAmount.x);
            float rayLength = Mathf.Abs(moveAmount.x) + skinWidth;
            Vector2 rayOrigin = (directionX < 0f) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

            float nearest = float.MaxValue;
            Collider2D nearestCollider = null;
            for (int i = 0; i < horizontalRayCount; i++) {
                Vector2 origin = rayOrigin + Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D[] hits = Physics2D.RaycastAll(origin, Vector2.right * directionX, rayLength, collisionMask);
                for (int j = 0; j < hits.Length; j++) {
                    if (!IsBlockingHit(hits[j], false)) {
                        continue;
                    }

                    if (hits[j].distance < nearest) {
                        nearest = hits[j].distance;
                        nearestCollider = hits[j].collider;
                    }
                }
            }

            if (nearestCollider != null) {
                moveAmount.x = (nearest - skinWidth) * directionX;
                HorizontalCollision = nearestCollider;
                IsLeftCollision = directionX < 0f;
                IsRightCollision = directionX > 0f;
            }
        }

        private void VerticalCollisions(ref Vector2 moveAmount) {
            // Standing still still looks a little way down, so the box knows it is grounded.
            float directionY = moveAmount.y > 0f ? 1f : -1f;
            float rayLength = Mathf.Abs(moveAmount.y) + skinWidth;
            if (Mathf.Approximately(moveAmount.y, 0f)) {
                rayLength = skinWidth * 2f;
            }

            Vector2 rayOrigin = (directionY < 0f) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;

            float nearest = float.MaxValue;
            Collider2D nearestCollider = null;
            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 origin = rayOrigin + Vector2.right * (verticalRaySpacing * i + moveAmount.x);
                RaycastHit2D[] hits = Physics2D.RaycastAll(origin, Vector2.up * directionY, rayLength, collisionMask);
                for (int j = 0; j < hits.Length; j++) {
                    if (!IsBlockingHit(hits[j], directionY < 0f)) {
                        continue;
                    }

                    if (hits[j].distance < nearest) {
                        nearest = hits[j].distance;
                        nearestCollider = hits[j].collider;
                    }
                }
            }

            if (nearestCollider != null) {
                float distance = nearest - skinWidth;
                // Moving up or down, the box stops short of the hit. Standing still it only
                // reports the contact and stays where it is.
                if (!Mathf.Approximately(moveAmount.y, 0f)) {
                    moveAmount.y = distance * directionY;
                }

                VerticalCollision = nearestCollider;
                IsGrounded = directionY < 0f;
                IsCelling = directionY > 0f;
                IsSlippery = IsGrounded && GameTag.CompareTag(nearestCollider, GameTags.Slippery);
            }
        }

        /// <summary>
        /// A hit blocks unless it is the box itself, starts inside the ray origin, or is a Through
        /// platform that is not met from above while platforms count.
        /// </summary>
        private bool IsBlockingHit(RaycastHit2D hit, bool downward) {
            if (hit.collider == null) {
                return false;
            }

            if (hit.collider == boxCollider || IsOwnCollider(hit.collider)) {
                return false;
            }

            if (hit.distance <= 0f) {
                return false;
            }

            if (GameTag.CompareTag(hit.collider, GameTags.Through)) {
                if (!downward || IsIgnorePlatform) {
                    return false;
                }
            }

            return true;
        }

        private bool IsOwnCollider(Collider2D collider) {
            Transform other = collider.transform;
            while (other != null) {
                if (other == transform) {
                    return true;
                }

                other = other.parent;
            }

            return false;
        }

        private void CheckFrontGround() {
            UpdateRaycastOrigins();

            float rayLength = skinWidth + FrontGroundCheckDistance;
            IsFrontLeftGround = CheckGroundBelow(raycastOrigins.bottomLeft + Vector2.left * skinWidth, rayLength);
            IsFrontRightGround = CheckGroundBelow(raycastOrigins.bottomRight + Vector2.right * skinWidth, rayLength);
        }

        private bool CheckGroundBelow(Vector2 origin, float rayLength) {
            RaycastHit2D[] hits = Physics2D.RaycastAll(origin, Vector2.down, rayLength, collisionMask);
            for (int i = 0; i < hits.Length; i++) {
                if (IsBlockingHit(hits[i], true)) {
                    return true;
                }
            }

            return false;
        }
    }
}
