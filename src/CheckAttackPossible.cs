/*
 * Behaviour-tree condition that passes only when the animator allows an attack, no attack cooldown
 * is running, and the attack system reports CheckAttackable as true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    [Description("CharacterAnimator, AttackSystem")]
    public class CheckAttackPossible : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (!agent.characterAnimator.TryAttack())
            {
                return false;
            }

            // A true result means the attack is still cooling down, so the check fails.
            if (agent.attackSystem.CheckAttackCooldown())
            {
                return false;
            }

            return agent.attackSystem.CheckAttackable();
        }
    }
}
