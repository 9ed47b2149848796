/*
 * Behaviour-tree condition that passes when the animator allows an attack and the attack numbered
 * AttackOrder is not cooling down. Unlike CheckAttackPossible, it does not ask CheckAttackable.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    [Description("CharacterAnimator, AttackSystem")]
    public class CheckSpecificAttackPossible : ConditionTask<Character>
    {
        public int AttackOrder;

        protected override bool OnCheck()
        {
            if (!agent.characterAnimator.TryAttack())
            {
                return false;
            }

            if (agent.attackSystem.CheckAttackCooldown(AttackOrder))
            {
                return false;
            }

            return true;
        }
    }
}
