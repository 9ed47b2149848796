/*
 * Behaviour-tree condition that passes when the agent may not move on its own. Any one reason is
 * enough: a buff blocks movement, a force velocity is applied, or character input is locked in the
 * game options.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckOwnerBlockMovable : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.buffSystem.IsBlocked(BuffState.Move))
            {
                return true;
            }

            if (agent.physicsController.CheckAppliedAnyForceVelocity())
            {
                return true;
            }

            if (GameOption.IsLockCharacterInput)
            {
                return true;
            }

            return false;
        }
    }
}
