/*
 * Shows the printer's gear inside its box: Setup sets the icon, and Spawn and PurchaseSuccess play
 * the matching GearAnimator animations when one is assigned.
 */
using UnityEngine;

namespace ObmeRix
{
	public class GearInBox : XBehaviour
	{
		public GearAnimator Animator;
		public GearRenderer Renderer;

		public void Setup(GearNames gearName)
		{
			// 기어 렌더러
			if (Renderer != null)
			{
				Renderer.SetSprite(gearName);
			}
		}

		public void Spawn()
		{
			if (Animator != null)
			{
				Animator.AnimationSpawn();
			}
		}

		public void PurchaseSuccess()
		{
			if (Animator != null)
			{
				Animator.AnimationPurchaseSuccess();
			}
		}
	}
}
