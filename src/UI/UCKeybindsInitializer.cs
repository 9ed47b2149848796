/*
 * Reset entry of the key-binding screen. Deciding it restores the default input settings, rebuilds
 * the binding rows for the current device and broadcasts that the bindings were reset. Setup,
 * Refresh and Cancel do nothing; Select and Deselect only toggle the focus image and text colour.
 */
namespace ObmeRix.UI {

    // 입력 설정 초기화
    public class UCKeybindsInitializer : UCInputControlItem {
        public UCBaseImage Focus;               // 입력 설정 초기화 포커스 이미지
        public UCBaseText Text;                 // 입력 설정 초기화 텍스트
        public UCInputControl InputControl;     // 입력 조작모듈

        public override Types Type {
            get { return Types.Initializer; }
        }

        public override void Setup(CommandNames commandName, InputDevices inputDevice) {
        }

        public override void Refresh() {
        }

        public override void Select() {
            if (Focus != null) {
                Focus.SetActive(true);
            }
            if (Text != null) {
                Text.RefreshSelectColor(TextStates.Selected);
            }
        }

        public override void Deselect() {
            if (Focus != null) {
                Focus.SetActive(false);
            }
            if (Text != null) {
                Text.RefreshSelectColor(TextStates.Enabled);
            }
        }

        public override bool Decide() {
            // Always reports success. Because its Type is Initializer, UCInputControl does not
            // enter capture mode for it.
            Execute();
            return true;
        }

        public override void Cancel() {
        }

        public override void Execute() {
            // The data is reset before the rows are rebuilt, so the rows read the default
            // bindings.
            GameApp.data.input.Initialize();
            InputControl.Initialize();

            GlobalEvent.Send(GlobalEventType.INPUT_KEYBINDS_INITIALIZED);
        }
    }
}
