/*
 * Behaviour-tree condition that passes when the animator's CheckPlayingAllAnimations returns true.
 * An agent without an animator never passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Animation")]
    public class CheckPlayingAllAnimations : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.characterAnimator != null)
            {
                if (agent.characterAnimator.CheckPlayingAllAnimations() == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
