/*
 * Behaviour-tree condition for kiting on the ground. It needs a chase system that allows kiting,
 * then an animator that allows movement, checked in that order.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Chase")]
    public class CheckKitingGround : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.chaseSystem == null)
            {
                return false; ;
            }

            if (agent.chaseSystem.TryKitingGround() == false)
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
