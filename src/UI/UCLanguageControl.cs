/*
 * Language picker panel that drives a toggle group from the module's up and down navigation.
 * Activate shows the panel, selects the toggle matching the current language and applies it
 * without OnSeclet. Decide applies the toggle at the current selection. Cancel saves game data and
 * closes, handing input back to the parent dialog. Each ChangeLanguage method writes one language
 * to the settings.
 */
namespace ObmeRix.UI {
    using UnityEngine;

    /// <summary>
    /// 언어 선택 모듈
    /// </summary>
    public class UCLanguageControl : XUIInputModule {
        #region Member
        public GameObject Rect;                                                                         // 표시되는 전체영역
        public XDialog DialogParent;                                                                    // 활성화 하는 부모 대화창

        public UIToggleGroup ToggleGroup;
        #endregion Member

        public override void Cancel() {
            base.Cancel();

            GameApp.SaveGameData();

            Deactivate();
            DeactivateDialog();
        }

        public override void Activate() {
            Rect.SetActive(true);

            base.Activate();

            GameLanguages gLang = GameApp.data.setting.GetLanguage();
            // The toggle position is the integer value of the language enum, so toggle order must
            // follow GameLanguages; for example, a value of 2 selects the third toggle.
            m_selectedIndex = BitConvert.Enum32ToInt<GameLanguages>(gLang);
            OnMove();
            DecideWithoutSFX();
        }

        public override void Deactivate() {
            base.Deactivate();

            Rect.SetActive(false);

            SetInputBlock(true);
        }

        public void DeactivateDialog() {
            if (DialogParent != null) {
                DialogParent.SetInputBlock(false);
                DialogParent.CancelToggleGroup();
            }
        }

        protected override void MoveUp() {
            // Up and down move inside the toggle group itself; m_selectedIndex is not changed
            // here.
            ToggleGroup.MoveUp();
        }

        protected override void MoveDown() {
            ToggleGroup.MoveDown();
        }

        protected override void OnMove() {
            base.OnMove();

            if (ToggleGroup != null) {
                ToggleGroup.Select(m_selectedIndex);
            }
        }

        protected override void Decide() {
            base.Decide();

            // Decides and then cancels the toggle group, with OnSeclet between the two steps.
            if (ToggleGroup != null) {
                ToggleGroup.Decide();
                OnSeclet();
                ToggleGroup.Cancel();
            }
        }

        // 창이 활성화 될 때 토글 정보 초기화용
        protected void DecideWithoutSFX() {
            // Runs the same decide and cancel on the toggle group as Decide, but without OnSeclet,
            // so the current language is applied when the panel opens.
            base.Decide();

            if (ToggleGroup != null) {
                ToggleGroup.Decide();
                ToggleGroup.Cancel();
            }
        }

        public void ChangeLanguageKorean() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.Korean);
        }

        public void ChangeLanguageEnglish() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.English);
        }

        public void ChangeLanguageChineseSimplified() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.ChineseSimplified);
        }

        public void ChangeLanguageChineseTraditional() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.ChineseTraditional);
        }

        public void ChangeLanguageJapanese() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.Japanese);
        }

        public void ChangeLanguageRussian() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.Russian);
        }

        public void ChangeLanguageGerman() {
            GameApp.data.setting.SetGameLanguage(GameLanguages.German);
        }
    }
}
