using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	/// <summary>
	/// Fades the CanvasGroup on the same object in and out (TweenEx fades). Starting a fade or
	/// setting the alpha stops the fade that is running.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class UICanvasGroupFader : XBehaviour
	{
		private const float kDefaultDuration = 0.5f;

		private CanvasGroup m_canvasGroup;

		private Tweener m_tweener;

		/// <summary>
		/// Looked up on first use, so a parent may call the fader before this object's OnInit.
		/// </summary>
		private CanvasGroup canvasGroup
		{
			get
			{
				if (m_canvasGroup == null)
				{
					m_canvasGroup = GetComponent<CanvasGroup>();
				}
				return m_canvasGroup;
			}
		}

		public void SetAlpha(float alpha)
		{
			KillFade();
			if (canvasGroup != null)
			{
				canvasGroup.alpha = alpha;
			}
		}

		/// <summary>
		/// Goes from 0 to 1, then runs onCompleted.
		/// </summary>
		public void FadeIn(float duration = kDefaultDuration, UnityAction onCompleted = null)
		{
			KillFade();
			if (canvasGroup != null)
			{
				m_tweener = canvasGroup.FadeIn(duration);
				SetCompleted(m_tweener, onCompleted);
			}
		}

		/// <summary>
		/// Waits delayTime, goes from the current alpha to 0, then runs onCompleted.
		/// </summary>
		public void FadeOut(float duration = kDefaultDuration, float delayTime = 0f, UnityAction onCompleted = null)
		{
			KillFade();
			if (canvasGroup != null)
			{
				m_tweener = canvasGroup.FadeOut(duration, delayTime);
				SetCompleted(m_tweener, onCompleted);
			}
		}

		/// <summary>
		/// Stops the running fade where it is, without its completion callback.
		/// </summary>
		public void KillFade()
		{
			if (m_tweener != null)
			{
				m_tweener.Kill();
				m_tweener = null;
			}
		}

		private static void SetCompleted(Tweener tweener, UnityAction onCompleted)
		{
			if (tweener != null && onCompleted != null)
			{
				tweener.onComplete = onCompleted.Invoke;
			}
		}
	}
}
