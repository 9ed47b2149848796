/*
 * Runs the pause dialog: a toggle group of entries on the dialog itself, plus input, setting and
 * display sub-controls that each take over input when activated. Each Activate method blocks the
 * dialog and leaves exactly one sub-control active. LateUpdate forwards input to the dialog or to
 * the first unblocked sub-control. Other entries change the language and save, abandon the run and
 * restart the scene, or go to the title scene.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
    public class DialogPause : XDialog
    {
        public UIToggleGroup ToggleGroup;
        public UCInputControl InputControl;
        public UCSettingControl SettingControl;
        public UCDisplayControl DisplayControl;

        public override DialogNames DialogName { get { return DialogNames.Pause; } }

        private bool m_isQuit;

        public override void Activate()
        {
            base.Activate();
        }

        public override void Open()
        {
            base.Open();

            // Every open starts on the first toggle with all three sub-controls deactivated,
            // whatever was active when the dialog last closed.
            m_selectedIndex = 0;
            if (ToggleGroup != null)
            {
                ToggleGroup.Select(m_selectedIndex);
            }

            if (InputControl != null)
            {
                InputControl.Deactivate();
            }

            if (SettingControl != null)
            {
                SettingControl.Deactivate();
            }

            if (DisplayControl != null)
            {
                DisplayControl.Deactivate();
            }
        }

        protected void LateUpdate()
        {
            if (InputBlock == false)
            {
                UpdateInput();
                return;
            }

            // Sub-controls are checked in the order input, setting, display; only the first
            // unblocked one reads input this frame.
            if (InputControl.InputBlock == false)
            {
                InputControl.UpdateInput();
                return;
            }

            if (SettingControl.InputBlock == false)
            {
                SettingControl.UpdateInput();
                return;
            }

            if (DisplayControl.InputBlock == false)
            {
                DisplayControl.UpdateInput();
            }
        }

        protected override void MoveUp()
        {
            // Row navigation and deciding are delegated to the toggle group; the dialog keeps no
            // row index of its own beyond the zero set in Open.
            ToggleGroup.MoveUp();
        }

        protected override void MoveDown()
        {
            ToggleGroup.MoveDown();
        }

        protected override void OnMove()
        {
        }

        protected override void Decide()
        {
            base.Decide();

            ToggleGroup.Decide();
        }

        public override void CancelToggleGroup()
        {
            // Called by a sub-control, such as the display control when it is cancelled, after
            // that sub-control has unblocked this dialog.
            ToggleGroup.Cancel();
        }

        public void ChangeLanguage()
        {
            GameApp.data.setting.NextLanguage();
            // Saves immediately so the newly chosen language persists.
            GameApp.SaveGameData();
        }

        public void ActivateInputControl()
        {
            // Blocks the dialog before switching, so the next LateUpdate routes input to the
            // activated control.
            SetInputBlock(true);

            if (InputControl != null)
            {
                InputControl.Activate();
            }

            if (SettingControl != null)
            {
                SettingControl.Deactivate();
            }

            if (DisplayControl != null)
            {
                DisplayControl.Deactivate();
            }
        }

        public void ActivateSettingControl()
        {
            SetInputBlock(true);
            if (InputControl != null)
            {
                InputControl.Deactivate();
            }

            if (SettingControl != null)
            {
                SettingControl.Activate();
            }

            if (DisplayControl != null)
            {
                DisplayControl.Deactivate();
            }
        }

        public void ActivateDisplayControl()
        {
            SetInputBlock(true);
            if (InputControl != null)
            {
                InputControl.Deactivate();
            }

            if (SettingControl != null)
            {
                SettingControl.Deactivate();
            }

            if (DisplayControl != null)
            {
                DisplayControl.Activate();
            }
        }

        public void GameGiveUp()
        {
            Close();

            // The in-game data is removed before the restart event is sent; GameQuit sends its
            // event without removing it.
            GameApp.data.RemoveIngameData();
            SendsEventGoingToMainScene();
        }

        public void GameQuit()
        {
            Close();
            SendsEventGoingToTitleScene();
        }

        private void SendsEventGoingToMainScene()
        {
            GlobalEvent.Send(GlobalEventType.COMMAND_RESTART_SCENE);
        }

        private void SendsEventGoingToTitleScene()
        {
            GlobalEvent.Send(GlobalEventType.COMMAND_GO_TO_TITLE_SCENE);
        }
    }
}
