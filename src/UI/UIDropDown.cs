/*
 * Wraps a TMP_Dropdown on the same object, forwards its selection changes to CallbackValueChanged,
 * and offers helpers to set the value or replace the option list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;


namespace ObmeRix.UI
{
    // TMP_DropDown에서 필요한 기능 추가
    
    // Dropdown 사용 방법
    // 1. TMP_Dropdown.value = index;

    public class UIDropDown : XBehaviour
    {
        protected TMP_Dropdown m_dropdown;
        public UnityAction<int> CallbackValueChanged;

        public int Value
        {
            get
            {
                return m_dropdown.value;
            }
        }

        protected override void OnInit()
        {
            base.OnInit();

            if (m_dropdown == null)
            {
                m_dropdown = GetComponent<TMP_Dropdown>();
            }
            // The listener added here is removed in OnRelease, so one init paired with one release
            // keeps it registered at most once.
            if (m_dropdown != null)
            {
                m_dropdown.onValueChanged.AddListener(OnValueChanged);
            }
        }

        protected override void OnRelease()
        {
            base.OnRelease();

            if (m_dropdown != null)
            {
                m_dropdown.onValueChanged.RemoveListener(OnValueChanged);
            }
        }

        protected virtual void OnValueChanged(int index)
        {
            if (CallbackValueChanged != null)
            {
                CallbackValueChanged.Invoke(index);
            }
        }

        /// <summary>
        /// Assigning TMP_Dropdown.value raises onValueChanged when the index differs, so this also
        /// reaches CallbackValueChanged.
        /// </summary>
        public void SetValue(int index)
        {
            if (m_dropdown != null)
            {
                m_dropdown.value = index;
            }
        }

        public void SetOptions(List<string> options)
        {
            if (m_dropdown != null)
            {
                // Clearing first makes the new list replace the old options instead of being
                // appended to them.
                m_dropdown.ClearOptions();
                m_dropdown.AddOptions(options);
            }
        }
    }
}
