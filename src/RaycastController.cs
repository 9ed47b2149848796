using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// Base of the box movers. It keeps ray start points around its BoxCollider2D, inset by
    /// skinWidth so rays still start inside the box when it touches something, and spreads
    /// horizontal and vertical rays about RayInterval apart (at least two per side).
    /// </summary>
    public class RaycastController : XBehaviour {
        public const float skinWidth = 0.015f;

        /// <summary>
        /// Largest gap between two neighbouring rays.
        /// </summary>
        public const float RayInterval = 0.25f;

        public LayerMask collisionMask;
        public BoxCollider2D boxCollider;

        [HideInInspector]
        public int horizontalRayCount;
        [HideInInspector]
        public int verticalRayCount;
        [HideInInspector]
        public float horizontalRaySpacing;
        [HideInInspector]
        public float verticalRaySpacing;

        public RaycastOrigins raycastOrigins;

        protected override void OnInit() {
            base.OnInit();

            if (boxCollider == null) {
                boxCollider = GetComponent<BoxCollider2D>();
            }
        }

        protected override void OnStart() {
            base.OnStart();

            CalculateRaySpacing();
        }

        /// <summary>
        /// The inset box of the collider: min and max corners in world space.
        /// </summary>
        protected bool GetInsetBounds(out Vector2 min, out Vector2 max) {
            if (boxCollider == null) {
                min = position;
                max = position;
                return false;
            }

            Bounds bounds = boxCollider.bounds;
            min = new Vector2(bounds.min.x + skinWidth, bounds.min.y + skinWidth);
            max = new Vector2(bounds.max.x - skinWidth, bounds.max.y - skinWidth);

            // A box thinner than two skins collapses to its centre line.
            if (min.x > max.x) {
                float x = (min.x + max.x) * 0.5f;
                min.x = x;
                max.x = x;
            }

            if (min.y > max.y) {
                float y = (min.y + max.y) * 0.5f;
                min.y = y;
                max.y = y;
            }

            return true;
        }

        /// <summary>
        /// Rays per side from the inset size, and the spacing between them. For example, an inset
        /// height of 1 gives RoundToInt(1 / 0.25) + 1 = 5 horizontal rays 0.25 apart.
        /// </summary>
        public void CalculateRaySpacing() {
            Vector2 min;
            Vector2 max;
            GetInsetBounds(out min, out max);

            float width = max.x - min.x;
            float height = max.y - min.y;

            horizontalRayCount = Mathf.Max(2, Mathf.RoundToInt(height / RayInterval) + 1);
            verticalRayCount = Mathf.Max(2, Mathf.RoundToInt(width / RayInterval) + 1);

            horizontalRaySpacing = height / (horizontalRayCount - 1);
            verticalRaySpacing = width / (verticalRayCount - 1);
        }

        /// <summary>
        /// Moves the ray start points to where the collider is now. The spacing is worked out
        /// again too, so a collider that changed size is followed.
        /// </summary>
        public void UpdateRaycastOrigins() {
            Vector2 min;
            Vector2 max;
            GetInsetBounds(out min, out max);

            CalculateRaySpacing();

            float centerX = (min.x + max.x) * 0.5f;
            float centerY = (min.y + max.y) * 0.5f;

            raycastOrigins.bottomLeft = new Vector2(min.x, min.y);
            raycastOrigins.bottomRight = new Vector2(max.x, min.y);
            raycastOrigins.topLeft = new Vector2(min.x, max.y);
            raycastOrigins.topRight = new Vector2(max.x, max.y);
            raycastOrigins.bottom = new Vector2(centerX, min.y);
            raycastOrigins.top = new Vector2(centerX, max.y);
            raycastOrigins.left = new Vector2(min.x, centerY);
            raycastOrigins.right = new Vector2(max.x, centerY);
        }
    }
}
