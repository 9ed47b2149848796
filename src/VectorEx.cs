/*
 * Small checks and adjustments for Unity vectors: NaN and approximate zero or one tests, forcing
 * the sign of x for a facing direction, and a one-dimensional distance. Each check tests the
 * components in order and returns false at the first failing one.
 */
namespace ObmeRix
{
    using UnityEngine;

    public static class VectorEx
    {
        /// <summary>
        /// Returns true only when every component is NaN, so (NaN, 1) reports false.
        /// </summary>
        public static bool IsNan(this Vector2 velocity)
        {
            if (float.IsNaN(velocity.x) == false)
            {
                return false;
            }

            if (float.IsNaN(velocity.y) == false)
            {
                return false;
            }

            return true;
        }

        public static bool IsNan(this Vector3 velocity)
        {
            if (float.IsNaN(velocity.x) == false)
            {
                return false;
            }

            if (float.IsNaN(velocity.y) == false)
            {
                return false;
            }

            if (float.IsNaN(velocity.z) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each component is compared with Mathf.Approximately, so tiny float residue such as 1e-9
        /// still counts as zero.
        /// </summary>
        public static bool IsZero(this Vector3 velocity)
        {
            if (Mathf.Approximately(0f, velocity.x) == false)
            {
                return false;
            }

            if (Mathf.Approximately(0f, velocity.y) == false)
            {
                return false;
            }

            if (Mathf.Approximately(0f, velocity.z) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only x and y are compared, so (1, 1, 5) reports true.
        /// </summary>
        public static bool IsOne(this Vector3 velocity)
        {
            if (Mathf.Approximately(1f, velocity.x) == false)
            {
                return false;
            }

            if (Mathf.Approximately(1f, velocity.y) == false)
            {
                return false;
            }

            return true;
        }

        public static bool IsZero(this Vector2 velocity)
        {
            if (Mathf.Approximately(0f, velocity.x) == false)
            {
                return false;
            }

            if (Mathf.Approximately(0f, velocity.y) == false)
            {
                return false;
            }

            return true;
        }

        public static bool IsOne(this Vector2 velocity)
        {
            if (Mathf.Approximately(1f, velocity.x) == false)
            {
                return false;
            }

            if (Mathf.Approximately(1f, velocity.y) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The magnitude of x is kept and only its sign is set from facingRight, so -3 facing right
        /// becomes 3 and y is untouched.
        /// </summary>
        public static Vector2 ApplyFacingRight(Vector2 vector, bool facingRight)
        {
            if (facingRight == true)
            {
                return new Vector2(Mathf.Abs(vector.x), vector.y);
            }
            else
            {
                return new Vector2(-Mathf.Abs(vector.x), vector.y);
            }
        }

        /// <summary>
        /// The two-argument Vector3 constructor sets z to 0, so any input z is not kept.
        /// </summary>
        public static Vector3 ApplyFacingRight(Vector3 vector, bool facingRight)
        {
            if (facingRight == true)
            {
                return new Vector3(Mathf.Abs(vector.x), vector.y);
            }
            else
            {
                return new Vector3(-Mathf.Abs(vector.x), vector.y);
            }
        }

        /// <summary>
        /// The absolute difference is symmetric, so the argument order does not matter: 2 and 5
        /// give 3 either way.
        /// </summary>
        public static float GetDistance(float from, float to)
        {
            return Mathf.Abs(from - to);
        }
    }
}
