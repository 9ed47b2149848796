/*
 * Settings dialog made of a toggle group of categories and four sub-panels for settings, input,
 * language and display. While the dialog's own input is not blocked, up, down and decide go to the
 * toggle group. Each Activate method sets that block, activates one panel and deactivates the
 * other three. From then on LateUpdate forwards input to the first panel whose own InputBlock is
 * false. Open first deactivates every panel and highlights the toggle at m_selectedIndex.
 */
using UnityEngine;


namespace ObmeRix.UI {

    public class DialogSetting : XDialog {

        public UIToggleGroup ToggleGroup;
        public UCSettingControl SettingControl;
        public UCInputControl InputControl;
        public UCLanguageControl LanguageControl;
        public UCDisplayControl DisplayControl;

        private bool m_isQuit;


        public override DialogNames DialogName { get { return DialogNames.TitleScene; } }


        #region Open & Close

        public override void Open() {
            base.Open();

            if (ToggleGroup != null) {
                // This highlights the toggle at the inherited m_selectedIndex, so the list opens
                // on that entry.
                ToggleGroup.Select(m_selectedIndex);
            }

            if (SettingControl != null) {
                SettingControl.Deactivate();
            }
            if (InputControl != null) {
                InputControl.Deactivate();
            }
            if (LanguageControl != null) {
                LanguageControl.Deactivate();
            }
            if (DisplayControl != null) {
                DisplayControl.Deactivate();
            }
        }

        #endregion Open & Close


        protected void LateUpdate() {
            // Once the dialog blocks its own input, it no longer steers the toggle group and hands
            // the frame's input to one of the panels instead.
            if (!this.InputBlock) {
                this.UpdateInput();
            } else {
                // Panels are tried in a fixed order, and only the first unblocked one gets input
                // this frame. For example, if both InputControl and DisplayControl were unblocked,
                // only InputControl would update. Unlike Open, these lookups do not check for
                // null, so all four panels must be assigned.
                if (!this.SettingControl.InputBlock) {
                    this.SettingControl.UpdateInput();
                    return;
                }

                if (!this.InputControl.InputBlock) {
                    this.InputControl.UpdateInput();
                    return;
                }

                if (!this.LanguageControl.InputBlock) {
                    this.LanguageControl.UpdateInput();
                    return;
                }

                if (!this.DisplayControl.InputBlock) {
                    this.DisplayControl.UpdateInput();
                }
            }
        }

        #region Control

        protected override void MoveUp() {
            ToggleGroup.MoveUp();
        }

        protected override void MoveDown() {
            ToggleGroup.MoveDown();
        }

        /// <summary>
        /// The base OnMove is deliberately not run, because moves are passed to the toggle group in
        /// MoveUp and MoveDown.
        /// </summary>
        protected override void OnMove() {
        }

        protected override void Decide() {
            base.Decide();

            ToggleGroup.Decide();

            OnSeclet();
        }

        public override void CancelToggleGroup() {
            ToggleGroup.Cancel();
        }

        public void ActivateSettingControl() {
            // Blocking the dialog's input first makes LateUpdate switch from the toggle group to
            // the panels. Nothing in this class clears the block again.
            this.SetInputBlock(true);
            this.SettingControl.Activate();
            this.InputControl.Deactivate();
            this.LanguageControl.Deactivate();
            this.DisplayControl.Deactivate();
        }

        public void ActivateInputControl() {
            this.SetInputBlock(true);
            this.SettingControl.Deactivate();
            this.InputControl.Activate();
            this.LanguageControl.Deactivate();
            this.DisplayControl.Deactivate();
        }

        public void ActivateLanguage() {
            this.SetInputBlock(true);
            this.SettingControl.Deactivate();
            this.InputControl.Deactivate();
            this.LanguageControl.Activate();
            this.DisplayControl.Deactivate();
        }

        public void ActivateDisplay() {
            this.SetInputBlock(true);
            this.SettingControl.Deactivate();
            this.InputControl.Deactivate();
            this.LanguageControl.Deactivate();
            this.DisplayControl.Activate();
        }

        public override void SetInputBlock(bool value) {
            base.SetInputBlock(value);
        }

        public void GameQuit() {
            // The dialog is closed before the global command to go to the title scene is sent.
            Close();

            GlobalEvent.Send(GlobalEventType.COMMAND_GO_TO_TITLE_SCENE);
        }

        #endregion Control

    }

}
