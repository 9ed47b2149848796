/*
 * Behaviour-tree condition that passes when the agent's detect system reports itself active.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckDetectEnabled : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.detectSystem.CheckActive();
        }
    }
}
