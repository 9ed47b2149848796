/*
 * Behaviour-tree action that makes the agent refresh its flip against its target directly, without
 * going through the command system.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionForceRefreshFlipWithTarget : ActionTask<Character>
	{
		private CommandInfo command = new CommandInfo();

		protected override void OnExecute()
		{
			agent.ForceRefreshFlipWithTarget();

			EndAction();
		}
	}
}
