/*
 * Behaviour-tree condition that checks whether the agent may dash and records the reason for the
 * result in WarningMessage. The animator state and the attack system's cooldowns are checked
 * before the ground test.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix")]
    public class CheckDashPossible : ConditionTask<Character>
    {
        /// <summary>
        /// Overwritten on every check, so it only describes the latest result.
        /// </summary>
        public string WarningMessage;

        protected override bool OnCheck()
        {
            if (!agent.characterAnimator.TryDash())
            {
                WarningMessage = "대시를 할 수 있는 애니메이션 상태가 아니다. CharacterAnimator.TryDash()";
                return false;
            }

            if (agent.attackSystem.CheckDashAttackCooldown())
            {
                WarningMessage = "대시공격의 쿨다운타임중이다. AttackSystem.CheckDashAttackCooldown()";
                return false;
            }

            if (agent.attackSystem.CheckDashAttackCooldown())
            {
                WarningMessage = "대시발사의 쿨다운타임중이다. AttackSystem.CheckDashFireCooldown()";
                return false;
            }

            // With no target, this test is skipped. With a target, both characters must report the
            // same VerticalCollision.
            if (agent.TargetCharacter != null &&
                agent.TargetCharacter.collisionController.VerticalCollision != agent.collisionController.VerticalCollision)
            {
                WarningMessage = "같은 땅에 서있지 않다. collisionController.VerticalCollision";
                return false;
            }

            WarningMessage = "대시 가능!";
            return true;
        }
    }
}
