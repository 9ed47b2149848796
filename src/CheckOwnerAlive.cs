/*
 * Behaviour-tree condition that passes only when the agent and its own vital exist and the vital
 * does not report death. A missing agent or vital counts as not alive.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckOwnerAlive : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent == null)
            {
                return false;
            }

            if (agent.MyVital == null)
            {
                return false;
            }

            if (agent.MyVital.CheckDied())
            {
                return false;
            }

            return true;
        }
    }
}
