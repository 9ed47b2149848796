/*
 * Behaviour-tree action that queues a single attack-press command on the agent, executes it at
 * once, and finishes in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ObmeRix
{
    [Category("@ObmeRix/Command")]
    [Description("공격 명령을 실행합니다.")]
    public class ActionExecuteAttackCommand : ActionTask<Character>
    {
        /// <summary>
        /// One instance is reused for every execution, and Reset is called on it before attackDown
        /// is set each time.
        /// </summary>
        private readonly CommandInfo command = new CommandInfo();

        protected override void OnExecute()
        {
            if (agent.commandSystem != null)
            {
                command.Reset();
                command.attackDown = true;

                agent.commandSystem.AddCurrentCommandInfo(command);
                agent.commandSystem.ExecuteCommand();
            }

            EndAction();
        }
    }
}
