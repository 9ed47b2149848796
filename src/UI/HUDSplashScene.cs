/*
 * Plays the splash sequence: both logos start invisible, then the first fades in and out, then the
 * second does the same, and finally the scene change is requested.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ObmeRix.UI
{
	public class HUDSplashScene : XBehaviour
	{
		public SplashScene Scene;

		public UCBaseImage Evsavo;
		public UCBaseImage ObmeRix;

		protected override void OnStart()
		{
			base.OnStart();
			this.Evsavo.SetAlpha(0f);
			this.ObmeRix.SetAlpha(0f);
			StartCoroutine(this.ProcessSplash());
		}

		private IEnumerator ProcessSplash()
		{
			float fadeDuration = 1.5f;
			// Each step waits 1.6 seconds, 0.1 longer than a fade, so every fade has finished
			// before the next begins; the five waits add up to 8 seconds before the scene change.
			WaitForSeconds waitForFade = new WaitForSeconds(fadeDuration + 0.1f);

			// Evsavo FadeIn
			yield return waitForFade;
			this.Evsavo.FadeIn(fadeDuration);

			// Evsavo FadeOut
			yield return waitForFade;
			this.Evsavo.FadeOut(fadeDuration);

			// ObmeRix FadeIn
			yield return waitForFade;
			this.ObmeRix.FadeIn(fadeDuration);

			// ObmeRix FadeOut
			yield return waitForFade;
			this.ObmeRix.FadeOut(fadeDuration);
			yield return waitForFade;

			// 타이틀
			Scene.ChangeSceneWithDelay(0f);
		}
	}
}
