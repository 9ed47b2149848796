/*
 * Behaviour-tree condition that passes while the physics controller exists and reports any force
 * velocity applied to the agent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Physics")]
    [Description("PhysicsController")]
    public class CheckForceVelocity : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            return (agent.physicsController != null && agent.physicsController.CheckAppliedAnyForceVelocity());
        }
    }
}
