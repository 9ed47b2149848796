/*
 * Behaviour-tree condition that passes while the attack numbered by order is cooling down. With no
 * attack system, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Attak")]
    [Description("공격 재사용 대기시간인지 확인합니다.")]
    public class CheckForAttackCooldown : ConditionTask<Character>
    {
        public int order;
        protected override bool OnCheck()
        {
            if (agent.attackSystem != null)
            {
                if (agent.attackSystem.CheckAttackCooldown(order) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
