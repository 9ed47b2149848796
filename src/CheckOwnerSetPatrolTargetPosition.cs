/*
 * Behaviour-tree condition that passes when the patrol system exists and reports a valid target
 * position.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckOwnerSetPatrolTargetPosition : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.monsterPatrolSystem != null && agent.monsterPatrolSystem.IsVaildTargetPosition();
        }
    }
}
