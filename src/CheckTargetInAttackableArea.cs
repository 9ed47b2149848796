/*
 * Behaviour-tree condition that passes when the attack system reports the target inside the area
 * of the attack numbered attackOrder, which defaults to 0. With no attack system, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Attak")]
    [Description("타겟이 공격영역내에 있는지 확인합니다.")]
    public class CheckTargetInAttackableArea : ConditionTask<Character>
    {
        public int attackOrder = 0;
        protected override bool OnCheck()
        {
            if (agent.attackSystem != null)
            {
                if (agent.attackSystem.CheckTargetInAttackableArea(attackOrder) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
