/*
 * Behaviour-tree condition that passes when the agent has a target vital whose owning character is
 * grounded.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Target")]
    public class CheckIsTargetOnGround : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.TargetVital != null && agent.TargetVital.Owner.collisionController.IsGrounded;
        }
    }
}
