/*
 * Shows the application version with a "v" prefix once the object starts, so version 1.4.2 appears
 * as v1.4.2; it does nothing without a Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCVersionText : XBehaviour
    {
        public Text Text;

        //--------------------------------------------------------------------------------------------
        protected override void OnStart()
        {
            base.OnStart();

            if (Text != null)
            {
                string value = string.Format("v{0}", Application.version);
                Text.text = value;
            }
        }
    }
}
