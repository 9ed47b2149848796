/*
 * Behaviour-tree condition that passes when the agent faces horizontally toward its target.
 * Without a target, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Face")]
    [Color("FFFF00")]
    [Description("목표를 바라보고 있는지 확인합니다.")]
    public class CheckFaceTarget : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent != null && agent.TargetVital != null)
            {
                // An equal x counts as the target being on the left, so an agent facing right
                // fails.
                bool facingRight = (agent.TargetVital.position.x > agent.position.x);
                return agent.FacingRight == facingRight ? true : false;
            }
            return false;
        }
    }
}
