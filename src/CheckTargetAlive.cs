/*
 * Behaviour-tree condition that passes only when a target vital exists and does not report death.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Target")]
    public class CheckTargetAlive : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.TargetVital == null || agent.TargetVital.CheckDied())
            {
                return false;
            }

            return true;
        }
    }
}
