/*
 * Behaviour-tree action that schedules an attack command through CoroutineEx.NextTimer using
 * DelayTime, rather than issuing it inline.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionAttackWithDelay : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		public float DelayTime;

		protected override void OnExecute()
		{
			// The coroutine runs on the agent, and the task ends right after scheduling it, so the
			// tree moves on without waiting for the callback to run.
			agent.StartCoroutine(CoroutineEx.NextTimer(DelayTime, delegate ()
			{
				command.Reset();
				command.attackDown = true;

				this.agent.commandSystem.AddCurrentCommandInfo(command);
				this.agent.commandSystem.ExecuteCommand();
			}));

			EndAction();
		}
	}
}
