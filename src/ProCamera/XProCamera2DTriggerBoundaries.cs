/*
 * Extends ProCamera2D trigger boundaries so code can fire the enter logic directly and toggle the
 * boundary object. After the base enter handling, it also runs a serialized OnEnter event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Com.LuisPedroFonseca.ProCamera2D;

namespace ObmeRix.ProCamera
{
    [Serializable]
    public class XProCamera2DTriggerBoundariesEnterEvent : UnityEvent
    {
    }

    public class XProCamera2DTriggerBoundaries : ProCamera2DTriggerBoundaries
    {
        [SerializeField]
        public XProCamera2DTriggerBoundariesEnterEvent OnEnter;

        public void ExternEnteredTrigger()
        {
            EnteredTrigger();
        }

        protected override void EnteredTrigger()
        {
            // Base handling runs first, so OnEnter listeners run after ProCamera2D's own enter
            // logic.
            base.EnteredTrigger();

            if (OnEnter != null)
            {
                OnEnter.Invoke();
            }
        }

        public void SetActive(bool active)
        {
            // Deactivates the whole GameObject, not just this component.
            gameObject.SetActive(active);
        }
    }
}
