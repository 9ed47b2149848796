/*
 * Behaviour-tree condition that passes only when the monster animator and the blink system both
 * exist and both allow a blink. The animator is asked first.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckBlinkPossible : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.MonsterAnimator != null && agent.blinkSystem != null)
            {
                if (!agent.MonsterAnimator.TryBlink())
                {
                    return false;
                }

                if (!agent.blinkSystem.TryBlink())
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
