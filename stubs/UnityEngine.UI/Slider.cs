// Plain stand-in for Unity's Slider (UnityEngine.UI): holds a value kept within Unity's default range
// 0..1 (the game sets no other range and listens to no change).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_MinValue;
		private float m_MaxValue = 1f;
		private bool m_WholeNumbers;
		private float m_Value;
		private SliderEvent m_OnValueChanged = new SliderEvent();

		/// <summary>
		/// The rect of the filled part (set up by the host; not moved by the stand-in).
		/// </summary>
		public RectTransform fillRect;

		public virtual float value
		{
			get { return m_Value; }
			set { Set(value, true); }
		}

		private void Set(float input, bool sendCallback)
		{
			float clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers)
			{
				clamped = Mathf.Round(clamped);
			}
			if (m_Value == clamped)
			{
				return;
			}
			m_Value = clamped;
			if (sendCallback)
			{
				m_OnValueChanged.Invoke(m_Value);
			}
		}
	}
}
