/*
 * Behaviour-tree action that runs one patrol step on the agent's monsterPatrolSystem and finishes
 * immediately. It expects that system to be set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class ActionPatrol : ActionTask<Character>
    {
        protected override void OnExecute()
        {
            agent.monsterPatrolSystem.DoPatrol();
            EndAction();
        }
    }
}
