/*
 * Behaviour-tree action that starts the agent's pattern system. When none is attached, it logs an
 * error with the agent's hierarchy path.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Pattern")]
    public class ActionStartPattern : ActionTask<Character>
    {
        protected override void OnExecute()
        {
            if (agent.patternSystem != null)
            {
                agent.patternSystem.StartPattern();
            }
            else
            {
                Log.Error("Failed to action start pattern. agent.patternSystem is null. path: {0}",
                    agent.GetHierarchyPath());
            }
        }
    }
}
