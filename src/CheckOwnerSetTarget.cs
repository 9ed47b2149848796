/*
 * Behaviour-tree condition that passes whenever the agent has a target vital, whether that target
 * is alive or dead.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Target")]
    public class CheckOwnerSetTarget : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return (agent.TargetVital != null);
        }
    }
}
