/*
 * Forwards curtain fades to one image and does nothing when the image is unset. The FadeIn and
 * loop variants first snap alpha to 0, and the FadeOut variants snap it to 1, so a fade already
 * running restarts from that end. The ping-pong variants keep the current alpha.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UICinematicFade : XBehaviour
	{
		public UCBaseImage CurtainImage;

		public void SetColor(Color color)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetColor(color);
			}
		}

		public void FadeIn(float duration)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(0f);
				CurtainImage.FadeIn(duration);
			}
		}

		public void FadeIn(float duration, float delay)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(0f);
				CurtainImage.FadeIn(duration, delay);
			}
		}

		public void FadeOut(float duration)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(1f);
				CurtainImage.FadeOut(duration);
			}
		}

		public void FadeOut(float duration, float delay)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(1f);
				CurtainImage.FadeOut(duration, delay);
			}
		}

		public void FadeInOutWithLoop(float duration)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(0f);
				CurtainImage.FadeInOutWithLoop(duration);
			}
		}

		/// <summary>
		/// loopCount is passed through unchanged; the one-argument form leaves the count to
		/// CurtainImage.
		/// </summary>
		public void FadeInOutWithLoop(float duration, int loopCount)
		{
			if (CurtainImage != null)
			{
				CurtainImage.SetAlpha(0f);
				CurtainImage.FadeInOutWithLoop(duration, loopCount);
			}
		}

		public void FadeInOutWithPingPong(float duration)
		{
			if (CurtainImage != null)
			{
				CurtainImage.FadeInOutWithPingPong(duration);
			}
		}

		public void FadeInOutWithPingPong(float duration, float delay)
		{
			if (CurtainImage != null)
			{
				CurtainImage.FadeInOutWithPingPong(duration, delay);
			}
		}
	}
}
