/*
 * Plays a spawn animation on focus and a despawn animation on unfocus; the flag makes unfocus
 * animate only after a matching focus.
 */
using Lean.Pool;
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UCFocusImage
	/// </summary>
	public class UCFocusImage : XBehaviour
	{
		public XAnimator FocusAnimator;
		public UCBaseImage FocusImage;

		private bool m_isFocus = false;

		public void Focus()
		{
			m_isFocus = true;
			FocusAnimator.Play("Spawn");
		}

		public void UnFocus()
		{
			if (m_isFocus)
			{
				m_isFocus = false;
				FocusAnimator.Play("Despawn");
			}
		}
	}
}
