/*
 * Toggle row that turns "up direction also jumps" on or off in the input data, with a marker image
 * showing the current value. Setup only mirrors the stored value into the marker by calling Cancel
 * or Execute; both of these also write the flag back. Decide flips the flag each time the row is
 * chosen.
 */
namespace ObmeRix.UI {

    using UnityEngine;

    /// <summary>
    /// 입력 설정 방향키 설정
    /// </summary>
    public class UCKeybindsOption : UCInputControlItem {
        public UCBaseImage Focus;               // 포커스 이미지
        public UCBaseImage Decided;             // 설정값 표기 이미지
        public UCInputControl InputControl;     // 입력 조작모듈
        public UCBaseText CommandText;          // 설정 텍스트
        public Color DecidedColor;

        public override Types Type {
            get { return Types.Option; }
        }

        public override void Setup(CommandNames commandName, InputDevices inputDevice) {
            // The input device argument is ignored; only the stored flag matters.
            CommandName = commandName;

            if (!GameApp.data.input.UseJumpOnDirectionUp) {
                Cancel();
                return;
            }

            Execute();
        }

        public override void Refresh() {
        }

        public override void Select() {
            if (Focus != null) {
                Focus.SetActive(true);
            }

            if (CommandText != null) {
                CommandText.RefreshSelectColor(TextStates.Selected);
            }
        }

        public override void Deselect() {
            if (Focus != null) {
                Focus.SetActive(false);
            }

            if (CommandText != null) {
                CommandText.RefreshSelectColor(TextStates.Enabled);
            }
        }

        public override bool Decide() {
            // Turning the option off returns false and turning it on returns true. Either way
            // UCInputControl does not enter capture, because the Type is Option.
            if (GameApp.data.input.UseJumpOnDirectionUp) {
                Cancel();
                return false;
            }

            Execute();
            return true;
        }

        public override void Cancel() {
            if (Decided != null) {
                Decided.SetActive(false);
            }

            // The flag is written into the game data, which UCInputControl saves when the screen
            // is cancelled.
            GameApp.data.input.UseJumpOnDirectionUp = false;
        }

        public override void Execute() {

            if (Decided != null) {
                Decided.SetActive(true);
            }

            GameApp.data.input.UseJumpOnDirectionUp = true;
        }
    }
}
