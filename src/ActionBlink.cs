/*
 * Behaviour-tree action that sends one blink command through the agent's command system and ends
 * at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionBlink : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			// Reset clears the reused CommandInfo so that only the blink flag is set when the
			// command is queued.
			command.Reset();
			command.blink = true;

			agent.commandSystem.AddCurrentCommandInfo(command);
			agent.commandSystem.ExecuteCommand();

			EndAction();
		}
	}
}
