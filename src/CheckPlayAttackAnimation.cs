/*
 * Behaviour-tree condition that returns the animator's answer to whether an attack may play. With
 * no animator, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Attak")]
    [Description("공격 애니메이션을 재생할 수 있는지 확인합니다.")]
    public class CheckPlayAttackAnimation : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.characterAnimator != null)
            {
                return agent.characterAnimator.TryAttack();
            }

            return false;
        }
    }
}
