/*
 * Slides a development panel on or off screen by setting its anchored Y position to 0 or 200, and
 * publishes the most recently initialised instance through the static Instance.
 */
using UnityEngine;

namespace ObmeRix
{
	public class DevelopmentCanvas : XBehaviour
	{
		public static DevelopmentCanvas Instance;

		public RectTransform Rect;

		private bool m_isShow;

		private const float SHOW_POSITION_Y = 0.0f;
		private const float HIDE_POSITION_Y = 200.0f;


		public bool IsShow
		{
			get { return m_isShow; }
		}


		protected override void OnInit()
		{
			base.OnInit();

			Instance = this;
		}


		/// <summary>
		/// Switch sets m_isShow before moving the panel, while calling Show or Hide directly moves
		/// it without touching the flag, so IsShow reports the last Switch result.
		/// </summary>
		public void Switch()
		{
			if (m_isShow)
			{
				m_isShow = false;
				Hide();
			}
			else
			{
				m_isShow = true;
				Show();
			}
		}

		public void Show()
		{
			if (Rect != null)
			{
				Rect.anchoredPosition = Vector3.up * SHOW_POSITION_Y;
			}
		}

		public void Hide()
		{
			if (Rect != null)
			{
				Rect.anchoredPosition = Vector3.up * HIDE_POSITION_Y;
			}
		}
	}
}
