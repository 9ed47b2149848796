/*
 * Behaviour-tree condition that returns the patrol system's own answer to whether a patrol may
 * run.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckPatrolPossible : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.monsterPatrolSystem.TryPatrol();
        }
    }
}
