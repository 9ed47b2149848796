/*
 * Behaviour-tree condition that passes while the agent's pattern system exists and reports its
 * cooldown.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Pattern")]
    public class CheckPatternCooldown : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return agent.patternSystem != null && agent.patternSystem.IsCooldownPattern;
        }
    }
}
