/*
 * Behaviour-tree action that issues a single jump command (jumpDown) through the agent's command
 * system and ends right away.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionJumpToTarget : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			command.Reset();
			command.jumpDown = true;

			agent.commandSystem.AddCurrentCommandInfo(command);
			agent.commandSystem.ExecuteCommand();

			EndAction();
		}
	}
}
