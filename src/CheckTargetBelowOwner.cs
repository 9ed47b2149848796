/*
 * Behaviour-tree condition that passes when the target sits lower than the agent. For a chaser of
 * type Kiting, the target must be lower by more than KitingMinHeight.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ObmeRix
{
    [Category("@ObmeRix/Target")]
    public class CheckTargetBelowOwner : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.TargetVital != null)
            {
                Vector3 currentPosition = agent.position;
                Vector3 targetPosition = agent.TargetVital.position;
                if (agent.chaseSystem != null && agent.chaseSystem.Type == ChaseSystem.Types.Kiting)
                {
                    // Example: agent at y 10, target at y 6 and KitingMinHeight 3 give 10 > 9, so
                    // the check passes. With KitingMinHeight 5, it fails.
                    return currentPosition.y > targetPosition.y + agent.chaseSystem.KitingMinHeight;
                }
                else
                {
                    return currentPosition.y > targetPosition.y;
                }
            }

            return false;
        }
    }
}
