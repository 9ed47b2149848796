/*
 * Behaviour-tree condition that passes when there is ground just ahead toward the patrol target.
 * It uses the front-left probe when the target is to the left and the front-right probe when it is
 * to the right.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckForPatrolFrontGround : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            // A target at the agent's exact x counts as being on the left.
            bool facingRight = (agent.monsterPatrolSystem.TargetPosition.x > agent.transform.position.x);
            if (agent.collisionController.IsFrontLeftGround && !facingRight)
            {
                return true;
            }
            if (agent.collisionController.IsFrontRightGround && facingRight)
            {
                return true;
            }

            return false;
        }
    }
}
