/*
 * Behaviour-tree action that asks the agent's chase system to kite on the ground, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix/Chase")]
	public class ActionKitingGround : ActionTask<Character>
	{
		protected override void OnExecute()
		{
			if (agent.chaseSystem != null)
			{
				agent.chaseSystem.KitingInGround();
			}

			EndAction();
		}
	}
}
