/*
 * Behaviour-tree action that issues a single attack command to the agent and finishes in the same
 * call, without waiting for the attack to play out.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionAttackToTarget : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			// The CommandInfo instance is reused across runs, so it is cleared first to drop flags
			// left over from an earlier execution.
			command.Reset();
			command.attackDown = true;

			if (agent.commandSystem != null)
			{
				agent.commandSystem.AddCurrentCommandInfo(command);
				agent.commandSystem.ExecuteCommand();
			}

			EndAction();
		}
	}
}
