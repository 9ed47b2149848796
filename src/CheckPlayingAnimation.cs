/*
 * Behaviour-tree condition that passes while the animator reports the state chosen in
 * AnimationName as playing. AnimationName is set per node, and an agent without an animator never
 * passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ObmeRix
{
    [Category("@ObmeRix/Animation")]
    public class CheckPlayingAnimation : ConditionTask<Character>
    {
        public PlayingAnimationStates AnimationName;

        protected override bool OnCheck()
        {
            if (agent.characterAnimator != null)
            {
                if (agent.characterAnimator.CheckPlayingAnimation(AnimationName) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
