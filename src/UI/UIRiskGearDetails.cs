/*
 * Pooled tooltip for risk gear. Setup fills whichever name, description and story texts are
 * assigned, then plays an opening scale animation and starts a blink on the effect image; both
 * effects repeat on every call.
 */
using DG.Tweening;
using Lean.Pool;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIRiskGearDetails : XBehaviour, IPoolable
	{
		public UIFollowObject FollowObject;
		public UCBaseImage EffectImage;

		public UCGearText GearNameText;
		public UCGearText GearDesc1Text;
		public UCGearText GearDesc2Text;
		public UCGearText GearStoryText;

		public void Setup(GearNames gearName)
		{
			this.SetupText(gearName);
			this.ActivateScale();
			this.StartEffectBlink();
		}

		public void SetupText(GearNames gearName)
		{
			if (this.GearNameText != null)
			{
				this.GearNameText.Setup(gearName);
			}

			if (this.GearDesc1Text != null)
			{
				this.GearDesc1Text.Setup(gearName);
			}

			if (this.GearDesc2Text != null)
			{
				this.GearDesc2Text.Setup(gearName);
			}

			if (this.GearStoryText != null)
			{
				this.GearStoryText.Setup(gearName);
			}
		}

		#region IPoolable

		public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
		}

		public void Despawn()
		{
			ResourceManager.Despawn(gameObject);
		}

		#endregion

		private void ActivateScale()
		{
			if (this.rectTransform != null)
			{
				// Scale (1, 0, 0) collapses the panel vertically, and the tween grows its height
				// to full over 0.2 seconds with a fast start and slow finish.
				this.rectTransform.localScale = Vector3.right;
				this.rectTransform.DOScaleY(1f, 0.2f).SetEase(Ease.OutExpo);
			}
		}

		private void StartEffectBlink()
		{
			if (this.EffectImage != null)
			{
				this.EffectImage.StartBlink(0.1f, 1, 0f);
			}
		}
	}
}
