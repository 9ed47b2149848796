/*
 * Picks one of several force-jump velocity names by index and applies it to the owner.
 * TryForceJump refreshes Index from an optional AbilityForceJumpCondition, using the owner and
 * target positions, and checks the upper bound. DoForceJump then applies ForceJumpFV[Index].
 */
using UnityEngine;

namespace ObmeRix
{
    public class AbilityForceJump : XBehaviour
    {
        public Character Owner;
        public FVNames[] ForceJumpFV;

        public AbilityForceJumpCondition ForceJumpCondition;
        public int Index;

        public void Setup(Data.AbilityData data)
        {
            if (data != null)
            {
                ForceJumpFV = data.ForceJumpFV;
            }
        }

        public void SetForceJumpCurrentOrder(int index)
        {
            Index = index;
        }

        /// <summary>
        /// Without a condition or a target, Index keeps whatever SetForceJumpCurrentOrder or an
        /// earlier call left. Only the upper bound is checked here.
        /// </summary>
        public bool TryForceJump()
        {
            if (ForceJumpFV == null)
            {
                return false;
            }

            if (ForceJumpCondition != null && Owner.TargetVital != null)
            {
                Index = ForceJumpCondition.GetIndex(Owner.transform.position, Owner.TargetVital.transform.position);
            }

            if (ForceJumpFV.Length <= Index)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rechecks the index and the array itself, so an out-of-range Index just returns.
        /// </summary>
        public void DoForceJump()
        {
            if (Index < 0)
            {
                return;
            }

            if (ForceJumpFV == null)
            {
                return;
            }

            if (ForceJumpFV.Length > Index)
            {
                FVInfo info = new FVInfo();
                info.SetUp(ForceJumpFV[Index], Owner, Owner);

                Owner.SetForceVelocity(info);
            }
        }
    }
}
