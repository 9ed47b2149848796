/*
 * Behaviour-tree action that picks a new patrol target. Flying characters get one in the air, and
 * walking characters get one on the ground only while grounded. A walking character in the air
 * gets no new target.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Patrol")]
    public class ActionSetTargetPatrolPosition : ActionTask<Character>
    {
        protected override void OnExecute()
        {
            if (agent.monsterPatrolSystem != null)
            {
                if (agent.DataCharacter.IsFlying)
                {
                    agent.monsterPatrolSystem.SetPatrolPositionInAir();
                }
                else if (!agent.DataCharacter.IsFlying && agent.collisionController.IsGrounded)
                {
                    agent.monsterPatrolSystem.SetPatrolPositionInGround();
                }
            }

            EndAction();
        }
    }
}
