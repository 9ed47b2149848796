/*
 * Wraps a Unity Button with named animator triggers and a single click callback. OnInit subscribes
 * OnClick to the button's onClick event, and OnClick forwards to whatever OnClickCallback holds at
 * click time, so the callback can be assigned or replaced after initialization. Each state method
 * passes one fixed trigger name to UpdateAnimatorTriggerIfExists and does nothing when no Animator
 * is assigned.
 */
using ObmeRix;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCBaseButton : XBehaviour
    {
        public Button Button;
        public Animator Animator;
        public Text Text;
        public TMPro.TextMeshProUGUI TextPro;
        public Image Background;
        public Image Selected;
        public Image Outline;

        /// <summary>
        /// Read at each click rather than captured when the listener is added, so a null value at
        /// click time makes the click do nothing.
        /// </summary>
        public UnityAction OnClickCallback;

        //--------------------------------------------------------------------------------------------
        protected override void OnInit()
        {
            base.OnInit();

            if (Button != null)
            {
                // Without an assigned Button nothing is subscribed, and OnClick then runs only
                // when called directly.
                Button.onClick.AddListener(OnClick);
            }
        }

        public void Press()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Press");
            }
        }

        public void PressFail()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("PressFail");
            }
        }

        /// <summary>
        /// Virtual so subclasses can change how selection looks;
        /// UCWeaponManageCandidate.SelectButton calls it on the chosen button.
        /// </summary>
        public virtual void Select()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Select");
            }
        }

        public virtual void Deselect()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Deselect");
            }
        }

        public void Disable()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Disable");
            }
        }

        public void Expensive()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Expensive");
            }
        }

        //--------------------------------------------------------------------------------------------
        public void OnClick()
        {
            if (OnClickCallback != null)
            {
                OnClickCallback();
            }
        }
    }
}
