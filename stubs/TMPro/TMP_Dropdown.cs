// Plain stand-in for TextMesh Pro's TMP_Dropdown (TMPro): a list of options and the selected index;
// changing the index raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		private List<OptionData> m_Options = new List<OptionData>();
		private int m_Value;
		private DropdownEvent m_OnValueChanged = new DropdownEvent();

		public DropdownEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>
		/// Index of the selected option, kept within the options. Changing it raises onValueChanged;
		/// with no options it does not change.
		/// </summary>
		public int value
		{
			get { return m_Value; }
			set { SetValue(value, true); }
		}

		private void SetValue(int input, bool sendCallback)
		{
			if (m_Options.Count == 0)
			{
				return;
			}
			int clamped = Math.Max(0, Math.Min(input, m_Options.Count - 1));
			if (clamped == m_Value)
			{
				return;
			}
			m_Value = clamped;
			if (sendCallback)
			{
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void AddOptions(List<string> options)
		{
			for (int i = 0; i < options.Count; ++i)
			{
				m_Options.Add(new OptionData(options[i]));
			}
		}

		/// <summary>
		/// Removes every option; the selected index goes back to 0 without raising onValueChanged.
		/// </summary>
		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
		}
	}
}
