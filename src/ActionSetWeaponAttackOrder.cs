/*
 * Behaviour-tree action that pushes one attack order index to both the attack system and the
 * animator parameter, so the two stay in step.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix/Attack")]
	public class ActionSetWeaponAttackOrder : ActionTask<Character>
	{
		public int order;

		protected override void OnExecute()
		{
			// Each target is updated on its own, so a character that lacks either system still
			// receives the other update.
			if (agent.attackSystem != null)
			{
				agent.attackSystem.SetCurrentAttackOrder(order);
			}

			if (agent.characterAnimator != null)
			{
				agent.characterAnimator.UpdateAnimatorAttackOrderParameter(order);
			}

			EndAction();
		}
	}
}
