/*
 * Casts a 2D ray from Owner toward Target, limited to the distance between them and to colliders
 * in layer 8, gathering every hit along the line.
 */
using UnityEngine;

namespace ObmeRix
{
    public class ChaseFunction : XBehaviour
    {
        public Transform Owner;
        public Transform Target;

        private void CalculateDirectionToTarget()
        {
            Vector3 dir = Target.position - Owner.position;

            // The normalized vector gives the direction and the magnitude its length, so the ray
            // ends at Target.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Owner.position, dir.normalized, dir.magnitude, (1 << 8));

            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                }
            }
        }
    }
}
