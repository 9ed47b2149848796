/*
 * Behaviour-tree action that turns the agent toward its current target by issuing a face command
 * with a horizontal direction.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix/Command")]
	[Description("타겟을 바라보는 명령을 실행합니다.")]
	public class ActionExecuteFaceTarget : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			// With no target the task simply ends and no command is sent.
			if (agent.TargetVital != null)
			{
				// The comparison is strict, so equal x positions count as left. For example,
				// target x 5 and agent x 3 give +1, while target x 3 and agent x 3 give -1.
				bool isRight = agent.TargetVital.position.x > this.agent.position.x;
				command.Reset();
				command.directionalX = isRight ? 1 : -1;
				command.face = true;

				agent.commandSystem.AddCurrentCommandInfo(command);
				agent.commandSystem.ExecuteCommand();
			}

			EndAction();
		}
	}
}
