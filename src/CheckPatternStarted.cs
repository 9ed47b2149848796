/*
 * Behaviour-tree condition that passes while the pattern system reports a started pattern. An
 * agent without a pattern system never passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Pattern")]
    public class CheckPatternStarted : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.patternSystem != null)
            {
                if (agent.patternSystem.IsStartPattern)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
