/*
 * Polls the UI command on each LateUpdate and toggles the pause and menu dialogs. A pause command
 * opens the pause dialog when no dialog is open, or closes it when it is the open one. An
 * information command does the same for the menu, and pause takes priority when both are set.
 * While UI input is locked, nothing is read.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
    public class DialogEventSystem : MonoBehaviour
    {
        private UICommandInfo uiCommand;

        private void LateUpdate()
        {
            if (GameOption.IsLockUIInput)
            {
                return;
            }

            uiCommand = InputManager.GetUICommand();
            // If some other dialog is open, the command is neither acted on nor reset.
            if (uiCommand.pause)
            {
                if (DialogManager.OpenedDialog == null)
                {
                    OpenPause();
                    InputManager.ResetUICommand();
                }
                else if (DialogManager.OpenedDialog.DialogName == DialogNames.Pause)
                {
                    ClosePause();
                    InputManager.ResetUICommand();
                }
            }
            else if (uiCommand.information)
            {
                if (DialogManager.OpenedDialog == null)
                {
                    OpenMenu();
                    InputManager.ResetUICommand();
                }
                else if (DialogManager.OpenedDialog.DialogName == DialogNames.Menu)
                {
                    CloseMenu();
                    InputManager.ResetUICommand();
                }
            }
        }

        public bool OpenMenu()
        {
            XDialog dialog = DialogManager.Get(DialogNames.Menu);
            if (dialog != null)
            {
                object[] param = new object[] { };

                // The order is Open, then Setup with an empty parameter array, then
                // ResetClosedCallback; the method returns false only when the manager has no menu
                // dialog.
                dialog.Open();
                dialog.Setup(param);
                dialog.ResetClosedCallback();
                return true;
            }
            return false;
        }

        public void CloseMenu()
        {
            // Reads the currently open dialog, which LateUpdate has already checked to be the
            // menu; a dialog that blocks closing by input stays open.
            if (DialogManager.OpenedDialog.IsBlockInputClose == false)
            {
                XDialog dialog = DialogManager.Get(DialogNames.Menu);
                if (dialog != null)
                {
                    dialog.Close();
                }
            }
        }

        public bool OpenPause()
        {
            XDialog dialog = DialogManager.Get(DialogNames.Pause);

            if (dialog != null)
            {
                object[] param = new object[] { };

                // Same order and return rule as OpenMenu, applied to the pause dialog.
                dialog.Open();
                dialog.Setup(param);
                dialog.ResetClosedCallback();
                return true;
            }
            return false;
        }

        public void ClosePause()
        {
            if (DialogManager.OpenedDialog.IsBlockInputClose == false)
            {
                XDialog dialog = DialogManager.Get(DialogNames.Pause);
                if (dialog != null)
                {
                    dialog.Close();
                }
            }
        }
    }
}
