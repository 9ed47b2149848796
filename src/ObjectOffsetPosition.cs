/*
 * Moves each direct child of this object by OffsetPosition in world space whenever ApplyOffset is
 * called; deeper descendants move only along with their parents.
 */
using UnityEngine;

namespace ObmeRix
{
    public class ObjectOffsetPosition : MonoBehaviour
    {
        public Vector3 OffsetPosition;

        public void ApplyOffset()
        {
            Transform parent = this.transform;
            int childCount = parent.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                parent.GetChild(i).transform.position += OffsetPosition;
            }
        }
    }
}
