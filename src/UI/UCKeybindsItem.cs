/*
 * One row of the key-binding screen, showing a command's name and the icon of its current input.
 * Setup stores the command and device, works out whether the row is locked, then paints text and
 * icon; Select and Deselect change focus and text colour. Execute swaps the icon for a '?' marker
 * while UCInputControl waits for a new input, and Cancel swaps it back once the binding is stored.
 * A locked row shows a gray icon and refuses Decide.
 */
namespace ObmeRix.UI {

    using UnityEngine;


    // 입력 설정 조작키
    public class UCKeybindsItem : UCInputControlItem {
        public InputDevices InputDevice;        // 조작키 입력 타입
        public UCBaseImage Focus;               // 포커스 이미지
        public UCBaseImage Question;            // '?' 이미지
        public UCBaseText CommandText;          // 설정 텍스트
        public UIInputIcon InputIcon;           // 입력 방식 아이콘
        /// <summary>
        /// When set, the row is locked on every non-keyboard device.
        /// </summary>
        public bool IsLockedWithJoystick;

        protected bool isLocked;
        protected bool isSelected;
        /// <summary>
        /// While true, Decide cancels the row instead of starting capture.
        /// </summary>
        protected bool isDecided;               // 표시된 '?' 제거

        public override void Setup(CommandNames commandName, InputDevices inputDevice) {
            CommandName = commandName;
            InputDevice = inputDevice;

            // Lock state is worked out first because Refresh colours the icon and text from it.
            RefreshLocked();
            SetActiveQuestion(false);
            SetCommandText();
            SetInputIconCommand();
            Refresh();
        }

        public override void Refresh() {
            RefreshInputIcon();
            RefreshCommandText();
        }

        public override void Select() {
            isSelected = true;
            RefreshFocus(true);
            RefreshCommandText();
        }

        public override void Deselect() {
            isSelected = false;
            RefreshFocus(false);
            RefreshCommandText();
        }

        public override bool Decide() {
            // A locked row returns false, so UCInputControl does not enter capture for it.
            if (isLocked == true) {
                return false;
            }

            if (isDecided == true) {
                Cancel();
                return false;
            }

            Execute();
            return true;
        }

        public override void Cancel() {
            SetActiveInputIcon(true);
            SetActiveQuestion(false);
        }

        public override void Execute() {
            // Hides the current input icon and shows '?' as the waiting marker.
            SetActiveInputIcon(false);
            SetActiveQuestion(true);
        }

        private void SetActiveInputIcon(bool value) {
            if (InputIcon != null) {
                InputIcon.SetActive(value);
            }
        }

        private void SetActiveQuestion(bool value) {
            if (Question != null) {
                Question.SetActive(value);
            }
        }

        private void SetCommandText() {
            if (CommandText != null) {
                string commandName = StringGetter.GetCommandName(CommandName);
                CommandText.SetText(commandName);
            }
        }

        private void SetInputIconCommand() {
            if (InputIcon != null) {
                InputIcon.CommandName = CommandName;
            }
        }

        private void RefreshLocked() {
            // The keyboard is never locked; other devices are locked only when
            // IsLockedWithJoystick is set.
            if (InputDevice != InputDevices.KeyBoard) {
                if (IsLockedWithJoystick) {
                    isLocked = true;
                    return;
                }
            }

            isLocked = false;
        }

        private void RefreshFocus(bool value) {
            if (Focus != null) {
                Focus.SetActive(value);
            }
        }

        private void RefreshInputIcon() {
            if (InputIcon != null) {
                // 입력방식 변경
                InputIcon.LoadInputIcon(InputDevice);

                // Gray marks a locked row, white an editable one.
                if (isLocked) {
                    InputIcon.SetColor(Color.gray);
                }
                else {
                    InputIcon.SetColor(Color.white);
                }
            }
        }

        private void RefreshCommandText() {
            if (CommandText != null) {
                // Locked takes precedence over selection, so a locked row keeps its locked colour
                // even while focused.
                if (isLocked == true) {
                    CommandText.RefreshSelectColor(TextStates.Locked);
                }
                else if (isSelected == true) {
                    CommandText.RefreshSelectColor(TextStates.Selected);
                }
                else {
                    CommandText.RefreshSelectColor(TextStates.Enabled);
                }
            }
        }

        public override Types Type {
            get { return Types.KeyBinds; }
        }
    }
}
