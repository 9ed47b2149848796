/*
 * Behaviour-tree action that sends one dash command through the agent's command system and ends at
 * once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionDash : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			// Clearing the reused CommandInfo first keeps flags from an earlier run from being
			// sent along with the dash.
			command.Reset();
			command.dash = true;

			agent.commandSystem.AddCurrentCommandInfo(command);
			agent.commandSystem.ExecuteCommand();

			EndAction();
		}
	}
}
