/*
 * Behaviour-tree action that resets the patrol system's values when the agent has one, then
 * finishes immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Patrol")]
    public class ActionResetTargetPatrolPosition : ActionTask<Character>
    {
        protected override void OnExecute()
        {
            if (agent.monsterPatrolSystem != null)
            {
                agent.monsterPatrolSystem.ResetValues();
            }

            EndAction();
        }
    }
}
