// Plain stand-in for Unity's Slider (UnityEngine.UI): holds a value kept within minValue..maxValue
// (rounded when wholeNumbers is set) and raises onValueChanged when it changes.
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

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				m_MinValue = value;
				Set(m_Value, true);
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				m_MaxValue = value;
				Set(m_Value, true);
			}
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set
			{
				m_WholeNumbers = value;
				Set(m_Value, true);
			}
		}

		public virtual float value
		{
			get { return m_Value; }
			set { Set(value, true); }
		}

		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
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
