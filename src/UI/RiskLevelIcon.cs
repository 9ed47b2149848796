/*
 * Drives one numbered icon built from an active image, an inactive image and a transient effect
 * image, each optional and null-checked. SetNumber only stores the number, and it is drawn only
 * when SetRedNumber or SetWhiteNumber is called, so callers set it first. Activate and Deactivate
 * swap the two state images and hide the effect. StartIconEffect plays a punch-scale and shows the
 * effect until a timer passed 0.5 calls StopIconEffect to hide it.
 */
using UnityEngine.Events;

namespace ObmeRix.UI
{
	public class RiskLevelIcon : XBehaviour
	{
		public UCBaseImage ActiveImage;
		public UCBaseImage DeactiveImage;
		public UCBaseImage EffectImage;
		public UCBaseText Text;

		private int m_number;

		public void SetNumber(int number)
		{
			m_number = number;
		}

		public void SetRedNumber()
		{
			if (Text != null)
			{
				Text.SetText(m_number.ToPriceSpriteStringRed());
			}
		}

		public void SetWhiteNumber()
		{
			if (Text != null)
			{
				Text.SetText(m_number.ToPriceSpriteString());
			}
		}

		public void Activate()
		{
			if (ActiveImage != null)
			{
				ActiveImage.SetActive(true);
			}
			if (DeactiveImage != null)
			{
				DeactiveImage.SetActive(false);
			}
			if (EffectImage != null)
			{
				EffectImage.SetActive(false);
			}
		}

		public void Deactivate()
		{
			if (ActiveImage != null)
			{
				ActiveImage.SetActive(false);
			}
			if (DeactiveImage != null)
			{
				DeactiveImage.SetActive(true);
			}
			if (EffectImage != null)
			{
				EffectImage.SetActive(false);
			}
		}

		public void StartIconEffect()
		{
			if (ActiveImage != null)
			{
				ActiveImage.PunchScaleShort1Rewind();
			}

			if (EffectImage != null)
			{
				EffectImage.SetActive(true);
				EffectImage.PunchScaleShort1Rewind();
				CoroutineNextTimer(0.5f, new UnityAction(StopIconEffect));
			}
		}

		private void StopIconEffect()
		{
			if (EffectImage != null)
			{
				EffectImage.SetActive(false);
			}
		}
	}
}
