/*
 * Behaviour-tree condition for ground chasing. It needs a chase system that allows the chase, then
 * an animator that allows movement, checked in that order.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Chase")]
    public class CheckChaseGround : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.chaseSystem == null)
            {
                return false; ;
            }

            if (agent.chaseSystem.TryChaseInGround() == false)
            {
                return false;
            }

            if (!agent.characterAnimator.TryMove())
            {
                return false;
            }

            return true;
        }
    }
}
