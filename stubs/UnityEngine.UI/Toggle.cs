// Plain stand-in for Unity's Toggle and ToggleGroup (UnityEngine.UI): a toggle holds isOn and raises
// onValueChanged when it changes; the group holds allowSwitchOff. The game puts no toggle in a group
// here, so a toggle's group stays null.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool m_IsOn;
		private ToggleGroup m_Group;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			Set(value, false);
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
			{
				return;
			}
			if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
			{
				return;
			}
			m_IsOn = value;
			if (value && m_Group != null)
			{
				m_Group.NotifyToggleOn(this, sendCallback);
			}
			if (sendCallback)
			{
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[System.NonSerialized]
		private List<Toggle> m_Toggles = new List<Toggle>();
		private bool m_AllowSwitchOff;

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		/// <summary>
		/// Turns every other toggle of the group off.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			Toggle[] toggles = m_Toggles.ToArray();
			bool allowSwitchOff = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			for (int i = 0; i < toggles.Length; ++i)
			{
				if (toggles[i] != toggle)
				{
					if (sendCallback)
					{
						toggles[i].isOn = false;
					}
					else
					{
						toggles[i].SetIsOnWithoutNotify(false);
					}
				}
			}
			m_AllowSwitchOff = allowSwitchOff;
		}

		internal bool AnyOtherToggleOn(Toggle toggle)
		{
			for (int i = 0; i < m_Toggles.Count; ++i)
			{
				if (m_Toggles[i] != toggle && m_Toggles[i].isOn)
				{
					return true;
				}
			}
			return false;
		}
	}
}
