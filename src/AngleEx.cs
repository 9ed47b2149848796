/*
 * Converts between 2D directions, degree angles and z-axis rotations, and turns Transforms about z
 * toward a target. ToAngle(from, to), ToVector3(float) and the rotate methods count
 * counterclockwise from +x, but the one-argument ToAngle counts clockwise from +y, so their
 * results do not mix.
 */
using UnityEngine;

namespace ObmeRix
{
    public static class AngleEx
    {
        /// <summary>
        /// 두 위치 from과 to 사이의 각도를 구해서 반환합니다.
        /// </summary>
        public static float ToAngle(this Vector2 from, Vector2 to)
        {
            // Result lies in (-180, 180]: from (0,0) to (0,1) gives 90 and to (-1,0) gives 180;
            // equal points normalize to zero and give 0.
            Vector2 dir = (to - from).normalized;
            return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        }

        public static float ToAngle(this Vector2 p_vector2)
        {
            float angle = 0;
            // Atan2 with x and y swapped measures clockwise from +y and is negative for x < 0, so
            // 360 is added and results fall in [0, 360): (1,0) gives 90, (0,-1) gives 180, (-1,0)
            // gives -90 + 360 = 270.
            if (p_vector2.x < 0)
            {
                angle = 360 - Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1;
            }
            else
            {
                angle = Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
            }
            return angle;
        }

        public static Vector3 ToVector3(this float angle)
        {
            return Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        }

        public static Vector3 ToVector3(this Quaternion quaternion)
        {
            return quaternion * Vector3.right;
        }

        public static Quaternion ToQuaternion(this Vector3 angle)
        {
            // The rightmost rotation acts on a vector first, so x is applied, then y, then z.
            return
                Quaternion.AngleAxis(angle.z, Vector3.forward) *
                Quaternion.AngleAxis(angle.y, Vector3.up) *
                Quaternion.AngleAxis(angle.x, Vector3.right);
        }

        public static void RotateImmediateToTarget(this Transform transform, Vector3 vectorToTarget, bool facingRight)
        {
            if (transform != null)
            {
                // Only x and y count and Atan2 needs no normalizing; the transform's +x axis is
                // turned along the vector, replacing any earlier tilt.
                Quaternion angle = Quaternion.AngleAxis(Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg, Vector3.forward); ;
                transform.rotation = angle;
            }
        }

        public static void RotateImmediateToTarget(this Transform from, Transform to, bool facingRight)
        {
            if (from != null && to != null)
            {
                Vector3 dir = (to.position - from.position).normalized;
                Quaternion angle = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward); ;
                from.rotation = angle;
            }
        }

        public static void RotateForFixedUpdate(this Transform from, Transform to, float speed)
        {
            if (from != null && to != null)
            {
                Vector3 dir = (to.position - from.position).normalized;
                Quaternion angle = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward); ;
                // Slerp clamps speed to [0,1] and covers that fraction of the remaining arc per
                // call, so 0.5 halves the gap each time and only 1 lands exactly.
                from.rotation = Quaternion.Slerp(from.rotation, angle, speed);
            }
        }
    }
}
