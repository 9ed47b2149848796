/*
 * Behaviour-tree action that asks the agent's chase system to kite, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionKiting : ActionTask<Character>
	{
		protected override void OnExecute()
		{
			if (agent.chaseSystem != null)
			{
				agent.chaseSystem.Kiting();
			}

			EndAction();
		}
	}
}
