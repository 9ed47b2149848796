/*
 * Behaviour-tree action that plays the monster chase animation and ends; it issues no command and
 * leaves the chase fields as they are.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix/Chase")]
	public class ActionChaseReady : ActionTask<Character>
	{
		private CommandInfo currentCommand = new CommandInfo();

		public float ChaseSpeedMultiplier = 1F;

		protected override void OnExecute()
		{
			agent.MonsterAnimator.AnimationChase();

			EndAction();
		}
	}
}
