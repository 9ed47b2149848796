/*
 * Reset entry of the settings screen. Deciding it restores the default setting values and
 * reinitializes the screen so every item shows them. Setup, Refresh and Cancel do nothing; Select
 * and Deselect only toggle the focus image and text colour.
 */
namespace ObmeRix.UI {

    // 환경 설정 초기화
    public class UCSettingInitializer : UCSettingControlItem {
        public UCBaseImage Focus;// 포커스 이미지
        public UCBaseText Text;// 조절 텍스트

        public UCSettingControl SettingControl;// 설정모듈

        public override Types Type {
            get {
                return Types.Initializer;
            }
        }

        public override void Setup() {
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
            // Always returns true; UCSettingControl does not read the result anyway.
            Execute();
            return true;
        }

        public override void Cancel() {
        }

        public override void Execute() {
            // Values are reset before Initialize, so the refreshed items read the defaults.
            GameApp.data.setting.ResetValues();
            SettingControl.Initialize();
        }
    }
}
