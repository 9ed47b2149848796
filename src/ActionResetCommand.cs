/*
 * Behaviour-tree action that clears the agent's pending commands and zeroes its directional input,
 * each only if that component exists, then finishes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ObmeRix
{
    [Category("@ObmeRix/Command")]
    [Description("명령을 초기화합니다.")]
    public class ActionResetCommand : ActionTask<Character>
    {
        private readonly CommandInfo command = new CommandInfo();

        protected override void OnExecute()
        {
            if (agent.commandSystem != null)
            {
                agent.commandSystem.ResetCommand();
            }

            if (agent.physicsController != null)
            {
                agent.physicsController.SetDirectionalInput(0f, 0f);
            }

            EndAction();
        }
    }
}
