/*
 * Behaviour-tree condition that passes while the attack system reports the force jump as cooling
 * down. Without an attack system, it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Attak")]
    [Description("점프 재사용 대기시간인지 확인합니다.")]
    public class CheckForceJumpCooldown : ConditionTask<Character>
    {
        protected override bool OnCheck()
        {
            if (agent.attackSystem != null)
            {
                if (agent.attackSystem.CheckForceJumpCooldown() == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
