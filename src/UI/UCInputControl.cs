/*
 * Runs the key-binding screen: a vertical list of binding rows, an optional "jump on up" toggle
 * and a reset entry, all driven by one selected index that wraps between 0 and MaxIndex.
 * Initialize picks the keyboard or joystick command list for the current device, fills that many
 * rows, hides the rest, and recomputes MaxIndex from how many were hidden. Deciding a binding row
 * sets m_isDecidedKeybinds. From then on, UpdateInput stops normal navigation and polls
 * InputManager for a key, button or analog direction until one is stored, then returns to
 * navigation. Cancel either aborts that wait or saves the data and closes the screen.
 */
namespace ObmeRix.UI {

    using UnityEngine;

    // 입력 조작키모듈
    public class UCInputControl : XUIInputModule {
        #region Member
        public GameObject Rect;                                                                         // 표시되는 전체영역
        public XDialog DialogParent;                                                                    // 활성화 하는 부모 대화창

        public UCInputControlItem[] Items;

        [Header("Child")]
        public UCKeybindsItem[] KeybindsItems;                                                          // 입력 조작키들
        public UCKeybindsOption KeybindsOption;                                                         // 방향키 Up->Jump 설정
        public UCKeybindsInitializer KeybindsInitializer;                                               // 입력 조작키 초기화

        [Header("Input Setting")]
        public CommandNames[] KeyboardCommands;

        public CommandNames[] JoystickCommands;

        [Header("Option")]
        /// <summary>
        /// 디바이스 타입
        /// </summary>
        public InputDevices DevInputDevice = InputDevices.KeyBoard;

        /// <summary>
        /// True while a binding row is waiting for a new input. It switches UpdateInput from menu
        /// navigation to input capture.
        /// </summary>
        private bool m_isDecidedKeybinds = false;
        #endregion Member

        protected override void OnInit() {
            base.OnInit();
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            // A device change rebuilds the rows so they show the commands and icons of the new
            // device.
            GlobalEvent.Register(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
        }

        private void OnInputDeviceChanged() {
            Initialize();
        }

        public override void UpdateInput() {
            // Outside capture, normal navigation handles the input. During capture, each call
            // tries to capture one input for the selected row.
            if (m_isDecidedKeybinds == false) {
                base.UpdateInput();
                return;
            }

            ChangeKeybinds();
        }

        public override void Cancel() {
            base.Cancel();

            // During capture, cancel only leaves capture mode; a cancel outside capture saves and
            // closes. base.Cancel runs in both cases.
            if (m_isDecidedKeybinds == false) {
                GameApp.SaveGameData();
                Deactivate();
                DeactivateDialog();
            }
            else {
                m_isDecidedKeybinds = false;
            }
        }

        public override void Activate() {
            Rect.SetActive(true);

            base.Activate();

            Initialize();
        }

        public override void Deactivate() {
            base.Deactivate();

            Rect.SetActive(false);

            // Input stays blocked after closing until something unblocks it.
            SetInputBlock(true);
        }

        public void DeactivateDialog() {
            // Hands input back to the parent dialog and resets its toggle selection.
            if (DialogParent != null) {
                DialogParent.SetInputBlock(false);
                DialogParent.CancelToggleGroup();
            }
        }

        // 입력감지 필요없이 즉시 초기화
        public void Initialize() {
            Initialize(GameApp.data.input.InputDevice);
        }

        // 입력감지 필요없이 즉시 초기화
        public void Initialize(InputDevices inputDevice) {
            // Any other device fills no rows but still runs the index updates below.
            switch (inputDevice) {

                case InputDevices.KeyBoard:
                    InitializeItems(KeyboardCommands, inputDevice);
                    break;

                case InputDevices.XBoxPad:
                case InputDevices.DualShock:
                    InitializeItems(JoystickCommands, inputDevice);
                    break;
            }

            if (KeybindsInitializer != null) {
                // The reset entry always takes the last slot, whatever MaxIndex came to.
                KeybindsInitializer.Index = MaxIndex;
            }

            // Keeps the selection in range when the new device has fewer rows; for example, index
            // 8 with MaxIndex 6 becomes 6.
            m_selectedIndex = Mathf.Min(m_selectedIndex, MaxIndex);
            OnMove();
        }

        private void InitializeItems(CommandNames[] commandNames, InputDevices inputDevice) {
            int diffCount = 0;
            int count = KeybindsItems.Length;
            for (int i = 0; i < count; i++) {
                // Rows past the end of the command list are hidden and counted; for example, 8
                // rows with 6 commands hide 2.
                if (commandNames.Length > i) {
                    KeybindsItems[i].SetActive(true);
                    KeybindsItems[i].Setup(commandNames[i], inputDevice);
                    KeybindsItems[i].Index = i;
                }
                else {
                    KeybindsItems[i].SetActive(false);
                    diffCount++;
                }
            }

            // MaxIndex is recomputed only when an option item is assigned.
            if (KeybindsOption != null) {
                if (inputDevice == InputDevices.KeyBoard) {
                    KeybindsOption.SetActive(true);
                    // Keyboard example: 10 items with 2 hidden rows gives MaxIndex 7, so the
                    // option sits at 6 and the reset entry at 7.
                    MaxIndex = Items.Length - diffCount - 1;
                    KeybindsOption.Index = MaxIndex - 1;
                    KeybindsOption.Setup(CommandNames.DirectionUp, inputDevice);
                }
                else {
                    KeybindsOption.SetActive(false);
                    // The hidden option counts as one more missing slot. With the same 10 items
                    // and 2 hidden rows, MaxIndex becomes 6.
                    ++diffCount;
                    MaxIndex = Items.Length - diffCount - 1;
                }
            }
        }

        protected override void MoveUp() {
            // Moving up from 0 wraps to the last slot.
            if (0 < m_selectedIndex) {
                m_selectedIndex--;
            }
            else {
                m_selectedIndex = MaxIndex;
            }

            m_isMove = true;
        }

        protected override void MoveDown() {
            // Moving down from the last slot wraps to 0.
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
                // Hidden items are skipped, so their stale Index values never match the selection.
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
                    if (Items[i].Decide()) {
                        // Only binding rows enter capture; option and reset items finish their
                        // work inside their own Decide. The command name is passed so the game
                        // knows which command is being rebound.
                        if(Items[i].Type == UCInputControlItem.Types.KeyBinds) {
                            m_isDecidedKeybinds = true;
                            GameOption.SetChangingCommandInput(true, Items[i].CommandName);

                            OnSeclet();
                        }
                    }
                }
            }
        }

        // 입력 전까지 자동으로 모드 전환
        protected void ChangeKeybinds() {
            int keybindsCount = KeybindsItems.Length;

            for (int i = 0; i < keybindsCount; i++) {
                // Only the visible row at the selected index is rebound. If no input arrives on
                // this call, the wait simply continues on the next UpdateInput.
                if (KeybindsItems[i].ActiveSelf && KeybindsItems[i].Index == m_selectedIndex) {
                    CommandNames commandName = KeybindsItems[i].CommandName;
                    if (ChangeKeybinds(commandName) == true) {
                        OnChangeKeybinds(i);              // 조작키 변경
                        break;
                    }
                }
            }
        }

        // commandName: 바꿀 동작
        protected bool ChangeKeybinds(CommandNames commandName) {
            // 마우스 또는 키보드 key 입력중.
            if (InputManager.JoystickID == 0) {
                // JoystickID 0 means keyboard or mouse. KeyCode.None means nothing was pressed
                // yet, so returning false keeps the capture waiting.
                KeyCode key = InputManager.KeyCode;
                if (key != KeyCode.None) {
                    return GameApp.data.input.ChangeInputKey(commandName, key);
                }

                return false;
            }

            int buttonID = InputManager.ButtonID;           // ex) Button1 / Button2 / Button3 .. / ButtonX

            int analogID = InputManager.AnalogID;                // ex) Analog1 position / Analog2 position
            int directionValue = InputManager.AnalogValue;   // ex)           -1 / 0 /     1

            // Analog 신호 발생시 주로 처리
            if (Mathf.Abs(directionValue) > 0) {
                return GameApp.data.input.ChangeInputAnalog(commandName, analogID, directionValue);
            }

            // 버튼 입력만 발생시
            if (buttonID >= 0) {
                return GameApp.data.input.ChangeInputButton(commandName, buttonID);
            }

            return false;
        }

        // 조작키 변경 후 처리
        protected void OnChangeKeybinds(int index) {
            // Refresh shows the new binding, then Cancel restores the icon and hides the '?'
            // marker.
            KeybindsItems[index].Refresh();
            KeybindsItems[index].Cancel();

            OnSeclet();

            // Clearing the flag returns UpdateInput to normal navigation. The captured input in
            // InputManager is then reset so the next capture starts empty.
            m_isDecidedKeybinds = false;
            GameOption.SetChangingCommandInput(false, CommandNames.None);
            InputManager.ResetChangeInput();
        }
    }
}
