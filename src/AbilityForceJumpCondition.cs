/*
 * Maps the vertical gap between owner and target to an index into a list of height thresholds.
 * Every other condition value returns 0.
 */
using UnityEngine;

namespace ObmeRix
{
    public class AbilityForceJumpCondition : XBehaviour
    {
        public enum Conditions
        {
            None,

            Random,
            InOrder,
            AccordingToWidth,
            AccordingToHeight,
        }

        public Conditions Condition;
        public float[] HeightConditions;

        /// <summary>
        /// Returns the first i whose threshold exceeds the gap, otherwise the last index. Example:
        /// with thresholds {2, 5}, a gap of 3 gives 1, and a gap of 7 also gives 1. An empty array
        /// gives -1.
        /// </summary>
        public int GetIndex(Vector3 ownerPosition, Vector3 targetPosition)
        {
            if (Condition == Conditions.AccordingToHeight && HeightConditions != null)
            {
                float height = Mathf.Abs(ownerPosition.y - targetPosition.y);
                for (int i = 0; i < HeightConditions.Length; ++i)
                {
                    if (height < HeightConditions[i])
                    {
                        return i;
                    }
                }

                return (HeightConditions.Length - 1);
            }

            return 0;
        }
    }
}
