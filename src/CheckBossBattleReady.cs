/*
 * Boss condition that passes once the BattleReady animation is no longer playing. With no
 * animator, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Boss")]
    public class CheckBossBattleReady : ConditionTask<BossCharacter>
    {
        protected override bool OnCheck()
        {
            if (agent.characterAnimator != null)
            {
                if (agent.characterAnimator.CheckPlayingAnimation(PlayingAnimationStates.BattleReady) == false)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
