/*
 * Behaviour-tree condition for a monster flash. The animator and the flash system must both exist
 * and allow it, checked in that order.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckFlashPossible : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.MonsterAnimator != null && agent.monsterFlashSystem != null)
            {
                if (!agent.MonsterAnimator.TryFlash())
                {
                    return false;
                }

                if (!agent.monsterFlashSystem.TryFlash())
                {
                    return false;
                }

                // When a pattern system exists, the flash is refused once the current step's enum
                // value reaches the step named in the comparison.
                if (agent.patternSystem != null)
                {
                    if (agent.patternSystem.CurrentPatternStep.StepName >= PatternStepNames._2_패턴2_VisibilityPower)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
