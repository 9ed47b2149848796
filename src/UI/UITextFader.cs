/*
 * Plays flicker animations on a TextMeshPro label through its Animator. OnInit fetches both
 * components from the same object, replacing the serialized references. Start then plays the slow
 * state.
 */
using TMPro;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UITextFader : XBehaviour
    {
        [SerializeField] protected TextMeshProUGUI m_text;
        [SerializeField] protected Animator m_animator;

        #region Main

        protected override void OnInit()
        {
            base.OnInit();
            m_text = this.GetComponent<TextMeshProUGUI>();
            m_animator = this.GetComponent<Animator>();
        }

        protected void Start()
        {
            FlickerSlow();
        }

        #endregion Main

        // 천천히 깜빡이기
        public void FlickerSlow()
        {
            if (m_animator != null)
            {
                // Play switches states by name, so the controller needs a state named exactly
                // "FlickerSlow"; FlickerFast needs "FlickerFast".
                m_animator.Play("FlickerSlow");
            }
        }

        // 빠르게 깜빡이기
        public void FlickerFast()
        {
            if (m_animator != null)
            {
                m_animator.Play("FlickerFast");
            }
        }
    }
}
