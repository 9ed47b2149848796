/*
 * Exposes the protected enter and exit handlers of ProCamera2D's zoom trigger, so other code can
 * start or undo the zoom without a collider event.
 */
using UnityEngine;
using UnityEngine.Events;
using Com.LuisPedroFonseca.ProCamera2D;

namespace ObmeRix.ProCamera
{
    public class XProCamera2DTriggerZoom : ProCamera2DTriggerZoom
    {
        public void ExternEnteredTrigger()
        {
            EnteredTrigger();
        }

        public void ExternExitedTrigger()
        {
            ExitedTrigger();
        }
    }
}
