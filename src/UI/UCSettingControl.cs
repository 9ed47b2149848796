/*
 * Settings screen that moves a selection through a list of items, adjusts sound sliders with left
 * and right, and saves on close. Initialize numbers the active items by array position, refreshes
 * them, puts the reset item on the last slot and clamps the selection; OnMove then highlights the
 * item whose Index matches. Decide forwards to the selected item. Cancel saves game data, closes
 * the panel and returns input to the parent dialog.
 */
namespace ObmeRix.UI {

    using UnityEngine;

    // 환경설정 모듈
    public class UCSettingControl : XUIInputModule {
        #region Member
        public GameObject Rect;                                                                           // 표시되는 전체영역
        public XDialog DialogParent;                                                                      // 활성화 하는 부모 대화창

        public UCSettingControlItem[] Items;

        // 항목별
        [Header("Child")]
        public UCSettingOption[] SettingOptions;                                                        // 환경설정 아이템들

        public UCSettingSound[] SettingSounds;                                                          // 음향항목
        public UCSettingInitializer SettingInitializer;                                                 // 환경설정 초기화
        #endregion Member

        public override void Activate() {
            if (Rect != null) {
                Rect.SetActive(true);
            }

            base.Activate();

            Initialize();
        }

        public override void Deactivate() {
            base.Deactivate();

            if (Rect != null) {
                Rect.SetActive(false);
            }

            SetInputBlock(true);
        }

        public void DeactivateDialog() {
            if (DialogParent != null) {
                DialogParent.SetInputBlock(false);
                DialogParent.CancelToggleGroup();
            }
        }

        public void Initialize() {
            // MaxIndex counts every item, active or not, so a hidden item still takes a slot in
            // wrap-around navigation.
            MaxIndex = Items.Length - 1;

            int count = Items.Length;
            for (int i = 0; i < count; i++) {
                // Inactive items are neither renumbered nor refreshed.
                if (Items[i].ActiveSelf) {
                    Items[i].Index = i;
                    Items[i].Refresh();
                }
            }

            if (SettingInitializer != null) {
                // The reset item's index is forced to the last slot, even if its array position
                // differs.
                SettingInitializer.Index = MaxIndex;
            }

            // Keeps the selection in range; for example, index 5 with MaxIndex 3 becomes 3.
            m_selectedIndex = Mathf.Min(m_selectedIndex, MaxIndex);
            OnMove();
        }

        public void RefreshItems() {
            // GetComponentsInChildren skips inactive children by default, so the array holds only
            // the items active at the time of this call.
            Items = GetComponentsInChildren<UCSettingControlItem>();
        }

        protected override void MoveLeft() {
            base.MoveLeft();

            // 슬라이더 조작
            if (SettingSounds.Length > m_selectedIndex) {
                SettingSounds[m_selectedIndex].SoundDown();
            }

            m_isMove = true;
        }

        protected override void MoveRight() {
            base.MoveRight();

            // 슬라이더 조작
            if (SettingSounds.Length > m_selectedIndex) {
                SettingSounds[m_selectedIndex].SoundUp();
            }

            m_isMove = true;
        }

        protected override void MoveUp() {
            // Moving up from 0 wraps to the last slot, and moving down from the last slot wraps to
            // 0.
            if (0 < m_selectedIndex) {
                m_selectedIndex--;
            }
            else {
                m_selectedIndex = MaxIndex;
            }

            m_isMove = true;
        }

        protected override void MoveDown() {
            if (m_selectedIndex < MaxIndex) {
                m_selectedIndex++;
            }
            else {
                m_selectedIndex = 0;
            }

            m_isMove = true;
        }

        protected override void OnMove() {
            base.OnMove();

            int count = Items.Length;
            for (int i = 0; i < count; i++) {
                if (Items[i].ActiveSelf) {
                    if (Items[i].Index == m_selectedIndex) {
                        Items[i].Select();
                    }
                    else {
                        Items[i].Deselect();
                    }
                }
            }
        }

        protected override void Decide() {
            int count = Items.Length;
            for (int i = 0; i < count; i++) {
                if (Items[i].ActiveSelf && Items[i].Index == m_selectedIndex) {
                    // OnSeclet runs after every decided item, whatever Decide returns.
                    Items[i].Decide();
                    OnSeclet();
                }
            }
        }

        public override void Cancel() {
            base.Cancel();

            GameApp.SaveGameData();

            Deactivate();

            DeactivateDialog();
        }

        // 옵션 항목 값 변경 후, 완료대기중인 UI들 적용
        protected void ChangeSetting() {
            int optionsCount = SettingOptions.Length;

            for (int i = 0; i < optionsCount; i++) {
                // The option at the selected index is refreshed to show its new value, then its
                // pending state is cancelled.
                if (SettingOptions[i].ActiveSelf && SettingOptions[i].Index == m_selectedIndex) {
                    SettingOptions[i].Refresh();
                    SettingOptions[i].Cancel();
                }
            }
        }
    }
}
