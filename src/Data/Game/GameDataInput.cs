/*
 * Holds the chosen input device and one command-to-button map for each of keyboard, Xbox pad and
 * DualShock, plus the option for jumping down. InputDevice picks which map GetInputDeviceControl
 * and the pad change methods use. ChangeInputKey always edits the keyboard map. Each change method
 * first rejects commands and inputs its profile marks as unreplaceable. It then moves other
 * commands that used the new input onto the changed command's current binding, and only after that
 * writes the new binding. Every binding that changes sends INPUT_KEYBINDS_CHANGED with its
 * command.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;


namespace ObmeRix.Data.Game
{
    [Serializable]
    public class GameDataInput
    {
        public InputDevices InputDevice;
        public Dictionary<CommandNames, XInputButton> InputKeyboard = new Dictionary<CommandNames, XInputButton>();
        public Dictionary<CommandNames, XInputButton> InputXboxPad = new Dictionary<CommandNames, XInputButton>();
        public Dictionary<CommandNames, XInputButton> InputDualShock = new Dictionary<CommandNames, XInputButton>();

        /// <summary> [ 설정 ] 아래 방향키 입력시 뛰어내리기 기능을 사용할지에 대한 여부 </summary>
        public bool UseJumpOnDirectionUp;

        /// <summary>
        /// Resets only the map of the current device to its profile default and leaves the other
        /// two maps as they are; the keyboard case also turns UseJumpOnDirectionUp back on.
        /// </summary>
        public void Initialize()
        {
            switch (InputDevice)
            {
                case InputDevices.KeyBoard:
                    InputKeyboard = KeyboardProfile.CreateDefault();
                    UseJumpOnDirectionUp = true;
                    break;

                case InputDevices.XBoxPad:
                    InputXboxPad = XBoxPadProfile.CreateDefault();
                    break;

                case InputDevices.DualShock:
                    InputDualShock = DualShockProfile.CreateDefault();
                    break;

                default:
                    break;
            }
        }

        public void InitializeInputDevice()
        {
            // Always sends INPUT_DEVICE_CHANGED, even when the device was already the keyboard,
            // unlike SetInputDevice.
            InputDevice = InputDevices.KeyBoard;

            GlobalEvent.Send(GlobalEventType.INPUT_DEVICE_CHANGED);
        }

        public void SetInputDevice(InputDevices inputDevice)
        {
            // The event is sent only on a real change, so setting the same device twice sends one
            // event.
            if (InputDevice != inputDevice)
            {
                InputDevice = inputDevice;
                GlobalEvent.Send(GlobalEventType.INPUT_DEVICE_CHANGED);
            }
        }

        /// <summary>
        /// Stores the given map by reference rather than copying it; a device outside the three
        /// known ones is ignored.
        /// </summary>
        public void SetInputDeviceControl(InputDevices inputDevice, Dictionary<CommandNames, XInputButton> inputDeviceControl)
        {
            switch (inputDevice)
            {
                case InputDevices.KeyBoard:
                    InputKeyboard = inputDeviceControl;
                    break;

                case InputDevices.XBoxPad:
                    InputXboxPad = inputDeviceControl;
                    break;

                case InputDevices.DualShock:
                    InputDualShock = inputDeviceControl;
                    break;

                default:
                    break;
            }
        }

        public Dictionary<CommandNames, XInputButton> GetInputDeviceControl()
        {
            return GetInputDeviceControl(InputDevice);
        }

        public Dictionary<CommandNames, XInputButton> GetInputDeviceControl(InputDevices inputDevice)
        {
            switch (inputDevice)
            {
                case InputDevices.KeyBoard:
                    return InputKeyboard;

                case InputDevices.XBoxPad:
                    return InputXboxPad;

                case InputDevices.DualShock:
                    return InputDualShock;
            }

            // An unknown device gets a fresh empty map that is not stored, so changes made to it
            // are lost.
            return new Dictionary<CommandNames, XInputButton>();
        }

        // 키보드

        /// <summary> 키보드 키 변경 </summary>
        public bool ChangeInputKey(CommandNames commandName, KeyCode keyCode)
        {
            // Keys and commands the keyboard profile marks as unreplaceable are refused before
            // anything changes.
            if (KeyboardProfile.CheckUnreplaceableKey(keyCode))
            {
                return false;
            }

            if (KeyboardProfile.CheckUnreplaceableCommand(commandName))
            {
                return false;
            }

            // Returns true even when the command has no entry in the keyboard map and nothing was
            // changed.
            if (InputKeyboard.ContainsKey(commandName))
            {
                // Runs before SetKey so it still reads the command's old key. Example: Jump on K1
                // and Attack on K2; binding Attack to K1 moves Jump to K2, which swaps the two.
                ReplaceInputKey(keyCode, InputKeyboard[commandName].Key);

                InputKeyboard[commandName].SetKey(keyCode);
                GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
            }

            return true;
        }

        /// <summary> 키보드 키 변경시 누락되는 버튼과 동기화 </summary>
        private void ReplaceInputKey(KeyCode searchKeyCode, int newKeyCodeID)
        {
            // Loops over a snapshot of the command names and reads each entry through the indexer.
            CommandNames[] commandNames = InputKeyboard.Keys.ToArray();
            // Bindings store keys as ints, so the searched KeyCode is converted the same way
            // before comparing.
            int keyCode = BitConvert.Enum32ToInt(searchKeyCode);

            for (int i = 0; i < commandNames.Length; i++)
            {
                CommandNames commandName = commandNames[i];
                if (KeyboardProfile.CheckUnreplaceableCommand(commandName))
                {
                    continue;
                }

                // Matched entries are reset first so no button or analog values from before remain
                // alongside the new key.
                if (InputKeyboard[commandName].Key == keyCode)
                {
                    // 초기화
                    InputKeyboard[commandName].ResetValues();
                    // 값 변경
                    InputKeyboard[commandName].Key = newKeyCodeID;
                    GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                }
            }
        }

        // 패드 버튼

        /// <summary> 패드 버튼 변경 </summary>
        public bool ChangeInputButton(CommandNames commandName, int buttonID)
        {
            // Only the two pad devices are handled; with the keyboard selected, or a command
            // missing from the pad map, the method returns false.
            switch (InputDevice)
            {
                case InputDevices.XBoxPad:
                    {
                        if (XBoxPadProfile.CheckUnreplaceableCommand(commandName))
                        {
                            return false;
                        }

                        if (XBoxPadProfile.CheckUnreplaceableButton(buttonID))
                        {
                            return false;
                        }

                        if (InputXboxPad.ContainsKey(commandName))
                        {
                            // Runs before SetButton so the changed command's current binding can
                            // still be copied onto the commands that lose the button.
                            ReplaceInputXboxPadButton(buttonID, commandName);

                            InputXboxPad[commandName].SetButton(buttonID);
                            GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                            return true;
                        }
                    }
                    break;

                case InputDevices.DualShock:
                    {
                        if (DualShockProfile.CheckUnreplaceableCommand(commandName))
                        {
                            return false;
                        }

                        if (DualShockProfile.CheckUnreplaceableButton(buttonID))
                        {
                            return false;
                        }

                        if (InputDualShock.ContainsKey(commandName))
                        {
                            ReplaceInputDualShockButton(buttonID, commandName);

                            InputDualShock[commandName].SetButton(buttonID);
                            GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary> 패드 버튼 변경시 누락되는 버튼과 동기화 </summary>
        private void ReplaceInputXboxPadButton(int buttonID, CommandNames replacedCommandName)
        {
            CommandNames[] commandNames = InputXboxPad.Keys.ToArray();
            for (int i = 0; i < commandNames.Length; i++)
            {
                CommandNames commandName = commandNames[i];
                if (XBoxPadProfile.CheckUnreplaceableCommand(commandName))
                {
                    continue;
                }

                // Each other replaceable command that used the new button is reset and then given
                // the changed command's current binding, so the two commands swap inputs.
                if (InputXboxPad[commandName].CompareButton(buttonID))
                {
                    // 초기화
                    InputXboxPad[commandName].ResetValues();

                    // 값 복사
                    if (InputXboxPad[replacedCommandName].CompareButton(-1) == false)
                    {
                        InputXboxPad[commandName].SetButton(InputXboxPad[replacedCommandName].ButtonID);
                    }
                    else if (InputXboxPad[replacedCommandName].CompareAnalog(-1, 0) == false)
                    {
                        InputXboxPad[commandName].SetAnalog(InputXboxPad[replacedCommandName].AnalogID, InputXboxPad[replacedCommandName].AxisValue);
                    }

                    GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                }
            }
        }

        /// <summary> 패드 버튼 변경시 누락되는 버튼과 동기화 </summary>
        private void ReplaceInputDualShockButton(int buttonID, CommandNames replacedCommandName)
        {
            CommandNames[] commandNames = InputDualShock.Keys.ToArray();
            for (int i = 0; i < commandNames.Length; i++)
            {
                CommandNames commandName = commandNames[i];
                if (DualShockProfile.CheckUnreplaceableCommand(commandName))
                {
                    continue;
                }

                // Same swap as ReplaceInputXboxPadButton, applied to the DualShock map and checked
                // against the DualShock profile's unreplaceable commands.
                if (InputDualShock[commandName].CompareButton(buttonID))
                {
                    // 초기화
                    InputDualShock[commandName].ResetValues();

                    // 값 복사
                    if (InputDualShock[replacedCommandName].CompareButton(-1) == false)
                    {
                        InputDualShock[commandName].SetButton(InputDualShock[replacedCommandName].ButtonID);
                    }
                    else if (InputDualShock[replacedCommandName].CompareAnalog(-1, 0) == false)
                    {
                        InputDualShock[commandName].SetAnalog(InputDualShock[replacedCommandName].AnalogID, InputDualShock[replacedCommandName].AxisValue);
                    }

                    GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                }
            }
        }

        // 패드 아날로그 스틱

        /// <summary> 패드 스틱 변경 </summary>
        public bool ChangeInputAnalog(CommandNames commandName, int analogID, int axisValue)
        {
            // Mirrors ChangeInputButton for analog inputs and has the same false results for the
            // keyboard, unreplaceable inputs and missing commands.
            switch (InputDevice)
            {
                case InputDevices.XBoxPad:
                    {
                        if (XBoxPadProfile.CheckUnreplaceableCommand(commandName))
                        {
                            return false;
                        }

                        if (XBoxPadProfile.CheckUnreplaceableAnalog(analogID))
                        {
                            return false;
                        }

                        if (InputXboxPad.ContainsKey(commandName))
                        {
                            // The sign is flipped before both the search and the store. For an
                            // analog the profile marks as inverted, an axisValue of 1 is matched
                            // and saved as -1.
                            if (XBoxPadProfile.CheckInvertAnalog(analogID))
                            {
                                axisValue = -axisValue;
                            }

                            // Runs before SetAnalog so the changed command's old button or analog
                            // can be handed to the commands that lose this analog input.
                            ReplaceInputXboxPadAnalog(analogID, axisValue, commandName);

                            InputXboxPad[commandName].SetAnalog(analogID, axisValue);
                            GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                            return true;
                        }
                    }
                    break;

                case InputDevices.DualShock:
                    {
                        if (DualShockProfile.CheckUnreplaceableCommand(commandName))
                        {
                            return false;
                        }

                        if (DualShockProfile.CheckUnreplaceableAnalog(analogID))
                        {
                            return false;
                        }

                        if (InputDualShock.ContainsKey(commandName))
                        {
                            if (DualShockProfile.CheckInvertAnalog(analogID))
                            {
                                axisValue = -axisValue;
                            }

                            ReplaceInputDualShockAnalog(analogID, axisValue, commandName);

                            InputDualShock[commandName].SetAnalog(analogID, axisValue);
                            GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary> 값이 변경되면 기존 값 지우기 </summary>
        private void ReplaceInputXboxPadAnalog(int analogID, int axisValue, CommandNames replacedCommandName)
        {
            CommandNames[] commandNames = InputXboxPad.Keys.ToArray();
            for (int i = 0; i < commandNames.Length; ++i)
            {
                CommandNames commandName = commandNames[i];
                if (XBoxPadProfile.CheckUnreplaceableCommand(commandName))
                {
                    continue;
                }

                // Matches the other commands whose binding compares equal to the new analog ID and
                // the already-adjusted axis value.
                if (InputXboxPad[commandName].CompareAnalog(analogID, axisValue))
                {
                    InputXboxPad[commandName].ResetValues();

                    // 값 복사
                    if (InputXboxPad[replacedCommandName].CompareButton(-1) == false)
                    {
                        InputXboxPad[commandName].SetButton(InputXboxPad[replacedCommandName].ButtonID);
                    }
                    else if (InputXboxPad[replacedCommandName].CompareAnalog(-1, 0) == false)
                    {
                        InputXboxPad[commandName].SetAnalog(InputXboxPad[replacedCommandName].AnalogID, InputXboxPad[replacedCommandName].AxisValue);
                    }

                    GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                }
            }
        }

        /// <summary> 값이 변경되면 기존 값 지우기 </summary>
        private void ReplaceInputDualShockAnalog(int analogID, int axisValue, CommandNames replacedCommandName)
        {
            CommandNames[] commandNames = InputDualShock.Keys.ToArray();
            for (int i = 0; i < commandNames.Length; ++i)
            {
                CommandNames commandName = commandNames[i];
                if (DualShockProfile.CheckUnreplaceableCommand(commandName))
                {
                    continue;
                }

                // Same handling as ReplaceInputXboxPadAnalog, applied to the DualShock map and its
                // profile.
                if (InputDualShock[commandName].CompareAnalog(analogID, axisValue))
                {
                    InputDualShock[commandName].ResetValues();

                    // 값 복사
                    if (InputDualShock[replacedCommandName].CompareButton(-1) == false)
                    {
                        InputDualShock[commandName].SetButton(InputDualShock[replacedCommandName].ButtonID);
                    }
                    else if (InputDualShock[replacedCommandName].CompareAnalog(-1, 0) == false)
                    {
                        InputDualShock[commandName].SetAnalog(InputDualShock[replacedCommandName].AnalogID, InputDualShock[replacedCommandName].AxisValue);
                    }

                    GlobalEvent<CommandNames>.Send(GlobalEventType.INPUT_KEYBINDS_CHANGED, commandName);
                }
            }
        }

        public static GameDataInput CreateDefault()
        {
            // Unlike Initialize, which rebuilds only the current device's map, this fills all
            // three maps and starts on the keyboard.
            return new GameDataInput
            {
                InputDevice = InputDevices.KeyBoard,
                InputKeyboard = KeyboardProfile.CreateDefault(),
                InputXboxPad = XBoxPadProfile.CreateDefault(),
                InputDualShock = DualShockProfile.CreateDefault(),
                UseJumpOnDirectionUp = true,
            };
        }
    }
}
