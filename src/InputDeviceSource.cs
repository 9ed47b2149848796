/*
 * Base component for one input device: it holds the device's command-to-binding map and turns it
 * into character and UI commands each frame. On start, a subclass's AddMissingInput loads and tops
 * up the map. Setup reloads the map once the device is attached, and the keybinds-changed and
 * keybinds-initialized global events reload it at any time. Subclasses override Attach to decide
 * from the connected device names whether the device is present. They override RefreshForCharacter
 * and RefreshForUI to fill characterCommand and uiCommand through the protected query helpers
 * below. Callers read the results through the clone-returning properties and the changed flags.
 */
using System.Collections.Generic;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    public class InputDeviceSource : XBehaviour
    {
        /// <summary>
        /// Pad subclasses' Attach sets this to the 1-based position of the matched device name, or
        /// 0 when nothing matched. The keyboard's Attach leaves it unchanged.
        /// </summary>
        public int JoystickID;

        /// <summary>
        /// Only Attach overrides set this. Setup skips reloading bindings while it is false.
        /// </summary>
        protected bool isAttached;
        /// <summary>
        /// Seconds that Attack (and, below, Skill) have been held without a break. Subclass
        /// refreshes accumulate them and copy them into characterCommand each frame. They drop to 0
        /// on the first frame the control is not held.
        /// </summary>
        protected float chargeHold;
        protected float skillHold;

        /// <summary>
        /// Reused every frame: each subclass refresh calls Reset on it and then refills it. Outside
        /// code reads it through CharacterCommand instead of holding this object.
        /// </summary>
        protected CommandInfo characterCommand = new CommandInfo();
        protected UICommandInfo uiCommand = new UICommandInfo();

        /// <summary>
        /// Binding for each command on DeviceType. It is replaced from GameApp.data.input whenever
        /// bindings reload. GetControl and every CommandEx helper below read from it.
        /// </summary>
        protected Dictionary<CommandNames, XInputButton> inputDeviceControl = new Dictionary<CommandNames, XInputButton>();

        //========================================================
        // override
        //--------------------------------------------------------

        protected override void OnStart()
        {
            base.OnStart();

            // The base AddMissingInput is empty, so a plain InputDeviceSource keeps an empty map
            // until Setup or a keybind event loads one.
            AddMissingInput();
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            // Both events reload the whole map for this DeviceType. The changed event's command
            // argument is not used.
            GlobalEvent<CommandNames>.Register(GlobalEventType.INPUT_KEYBINDS_CHANGED, OnInputKeybindsChanged);
            GlobalEvent.Register(GlobalEventType.INPUT_KEYBINDS_INITIALIZED, OnInputKeybindsInitialized);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            // Unregisters the same handler delegates that RegisterGlobalEvent added, so the two
            // methods must stay paired.
            GlobalEvent<CommandNames>.Unregister(GlobalEventType.INPUT_KEYBINDS_CHANGED, OnInputKeybindsChanged);
            GlobalEvent.Unregister(GlobalEventType.INPUT_KEYBINDS_INITIALIZED, OnInputKeybindsInitialized);
        }

        //========================================================
        // virtual
        //--------------------------------------------------------

        /// <summary>
        /// 캐릭터 입력 데이터를 갱신함
        /// </summary>
        public virtual void RefreshForCharacter()
        {

        }

        /// <summary>
        /// UI 입력 데이터를 갱신함
        /// </summary>
        public virtual void RefreshForUI()
        {

        }

        public virtual void ResetCharacterHoldValue()
        {

        }

        public virtual void ResetUIHoldValue()
        {

        }

        /// <summary>
        /// 연결된 입력 장치의 입력 설정을 불러옴
        /// </summary>
        public virtual void Setup()
        {
            if (isAttached)
            {
                // Calling this on a detached device leaves the previous map in place.
                inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
            }
        }

        /// <summary>
        /// 연결된 컨트롤러 목록에 현재 InputDevice 에 대한 컨트롤러가 있는지 확인
        /// </summary>
        public virtual void Attach(string[] deviceNames)
        {

        }

        //========================================================
        // Event
        //--------------------------------------------------------

        private void OnInputKeybindsChanged(CommandNames commandName)
        {
            // The changed command is not inspected; the full map for this device is fetched again.
            inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
        }

        private void OnInputKeybindsInitialized()
        {
            inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
        }

        //========================================================
        // virtual : 내부 함수
        //--------------------------------------------------------

        protected virtual void AddMissingInput()
        {
        }

        /// <summary>
        /// Base devices never invert. The array overload of GetAxis negates a reading when an
        /// override returns true for that binding's analog ID.
        /// </summary>
        protected virtual bool CheckInvertAnalog(int analogID)
        {
            return false;
        }

        //========================================================
        // 비공개
        //--------------------------------------------------------

        protected XInputButton GetControl(CommandNames commandName)
        {
            // This is the dictionary indexer, so a command with no entry throws
            // KeyNotFoundException. Every command a refresh asks for must therefore be in the map.
            // An entry whose value is null is caught by the callers' null check.
            return inputDeviceControl[commandName];
        }

        // Key&Button 에 대한 Value(Bool) 함수

        protected bool GetControlValue(CommandNames commandName)
        {
            XInputButton control = GetControl(commandName);
            // AxisValue : Axis 입력으로 0이면 아직 동록을 하지 않은 상태
            if (control != null)
            {
                // A non-zero AxisValue together with AnalogID >= 0 selects axis mode: the command
                // counts as held when the live axis reading is non-zero. Otherwise a ButtonID >= 0
                // is polled as a button. In axis mode a zero reading returns false without trying
                // the button. Example: AxisValue 1, AnalogID 3 and a live reading of 0.4 give
                // true. AxisValue 0 with ButtonID 2 falls through to the button check.
                if (Mathf.Abs(control.AxisValue) > 0 && control.AnalogID >= 0)
                {
                    if (Mathf.Abs(CommandEx.GetAxis(control, DeviceType)) > 0f)
                    {
                        return true;
                    }
                }
                else if (control.ButtonID >= 0 && CommandEx.GetButton(control, DeviceType))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool GetControlDown(CommandNames commandName)
        {
            // Chooses axis or button mode the same way as GetControlValue, but asks CommandEx for
            // the down edge through GetAxisDown or GetButtonDown.
            XInputButton control = GetControl(commandName);
            if (control != null)
            {
                if (Mathf.Abs(control.AxisValue) > 0 && control.AnalogID >= 0)
                {
                    if (CommandEx.GetAxisDown(control, DeviceType))
                    {
                        return true;
                    }
                }
                else if (control.ButtonID >= 0 && CommandEx.GetButtonDown(control, DeviceType))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool GetControlUp(CommandNames commandName)
        {
            // Release-edge counterpart of GetControlDown, with the same axis-before-button choice.
            XInputButton control = GetControl(commandName);
            if (control != null)
            {
                if (Mathf.Abs(control.AxisValue) > 0 && control.AnalogID >= 0)
                {
                    if (CommandEx.GetAxisUp(control, DeviceType))
                    {
                        return true;
                    }
                }
                else if (control.ButtonID >= 0 && CommandEx.GetButtonUp(control, DeviceType))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool GetKey(CommandNames commandName)
        {
            // These Key, Button and Axis helpers pass the whole map and the command to CommandEx
            // rather than resolving the binding here. They make no axis-or-button choice, and the
            // Key variants do not pass DeviceType.
            return CommandEx.GetKey(inputDeviceControl, commandName);
        }

        protected bool GetKeyDown(CommandNames commandName)
        {
            return CommandEx.GetKeyDown(inputDeviceControl, commandName);
        }

        protected bool GetKeyUp(CommandNames commandName)
        {
            return CommandEx.GetKeyUp(inputDeviceControl, commandName);
        }

        protected bool GetButton(CommandNames commandName)
        {
            return CommandEx.GetButton(inputDeviceControl, commandName, DeviceType);
        }

        protected bool GetButtonDown(CommandNames commandName)
        {
            return CommandEx.GetButtonDown(inputDeviceControl, commandName, DeviceType);
        }

        protected bool GetButtonUp(CommandNames commandName)
        {
            return CommandEx.GetButtonUp(inputDeviceControl, commandName, DeviceType);
        }

        protected float GetAxis(CommandNames[] commandNames)
        {
            // Returns the first non-zero reading in array order, so the primary binding wins over
            // the secondary one. The sign is flipped when CheckInvertAnalog reports that binding's
            // analog ID as inverted. Example: Left reads 0 and Left2 reads -0.7, giving -0.7, or
            // 0.7 if that analog ID is inverted. When every reading is zero the result is 0.
            for (int i = 0; i < commandNames.Length; ++i)
            {
                float valueTemp = CommandEx.GetAxis(inputDeviceControl, commandNames[i], DeviceType);
                if (Mathf.Abs(valueTemp) > 0f)
                {
                    if (CheckInvertAnalog(inputDeviceControl[commandNames[i]].AnalogID))
                    {
                        return -valueTemp;
                    }
                    return valueTemp;
                }
            }
            return 0f;
        }

        protected float GetAxis(CommandNames commandName)
        {
            // The single-command form applies no inversion.
            return CommandEx.GetAxis(inputDeviceControl, commandName, DeviceType);
        }

        protected bool GetAxisDown(CommandNames commandName)
        {
            return CommandEx.GetAxisDown(inputDeviceControl, commandName, DeviceType);
        }

        //========================================================
        // 프로퍼티
        //--------------------------------------------------------

        public bool IsAttached
        {
            get { return isAttached; }
        }
        public bool IsCharacterCommandChanged
        {
            get { return characterCommand.isChanged; }
        }

        public CommandInfo CharacterCommand
        {
            // Returns Clone() of the command rather than the field, which the next refresh resets
            // and refills.
            get { return characterCommand.Clone(); }
        }

        public bool IsUICommandChanged
        {
            get { return uiCommand.isChanged; }
        }

        public bool IsUICommandDirectionalChanged
        {
            get { return uiCommand.isChangedDirectional; }
        }

        public UICommandInfo UICommand
        {
            get { return uiCommand.Clone(); }
        }

        /// <summary>
        /// The base default is KeyBoard. DeviceType chooses which binding set is loaded and is
        /// passed to CommandEx, and each subclass here overrides it.
        /// </summary>
        public virtual InputDevices DeviceType
        {
            get { return InputDevices.KeyBoard; }
        }

        public virtual string Name
        {
            get { return "Null"; }
        }

        /// <summary>
        /// Of the device classes here, only the keyboard returns true.
        /// </summary>
        public virtual bool IsNotJoystick
        {
            get { return false; }
        }
    }

}
