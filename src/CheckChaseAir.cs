/*
 * Behaviour-tree condition that passes when a chase system exists and allows an air chase.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Chase")]
    public class CheckChaseAir : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.chaseSystem != null && agent.chaseSystem.TryChaseAir();
        }
    }
}
