/*
 * Behaviour-tree action that clears the agent's current target and then runs detection again when
 * a detect system exists.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix")]
	public class ActionResetTarget : ActionTask<Character>
	{
		protected override void OnExecute()
		{
			// The target is cleared before DoDetect, so any target that detection finds replaces
			// the old one.
			agent.ResetTargetVital();

			if (agent.detectSystem != null)
			{
				agent.detectSystem.DoDetect();
			}
		}
	}
}
