/*
 * Extension methods that answer input queries either through a command-to-button map or on a
 * single XInputButton. Key checks go straight to the mapped button and ignore the device. Button
 * and axis checks first resolve a joystick ID from GameOption for the given input device, and
 * query the button with that ID only when it is positive. An unmapped command or a non-positive ID
 * reads as false for presses and 0.0f for axis values, so callers never see a missing-key
 * exception from these helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ObmeRix
{
    /// <summary>
    /// 명령어 확장 클래스
    /// </summary>
    public static class CommandEx
    {
        #region Dictionary Extensions

        /// <summary>
        /// 키 눌림 확인
        /// </summary>
        public static bool GetKey(this Dictionary<CommandNames, XInputButton> inputDeviceControl, CommandNames commandName)
        {
            // Key checks ignore the input device and go straight to the mapped button. A command
            // absent from the map reads as not pressed instead of throwing KeyNotFoundException.
            return inputDeviceControl.ContainsKey(commandName) && inputDeviceControl[commandName].GetKey();
        }

        /// <summary>
        /// 키 누름 시작 확인
        /// </summary>
        public static bool GetKeyDown(this Dictionary<CommandNames, XInputButton> inputDeviceControl, CommandNames commandName)
        {
            // Uses the same missing-key rule as GetKey, for the frame the key goes down.
            return inputDeviceControl.ContainsKey(commandName) && inputDeviceControl[commandName].GetKeyDown();
        }

        /// <summary>
        /// 키 누름 해제 확인
        /// </summary>
        public static bool GetKeyUp(this Dictionary<CommandNames, XInputButton> inputDeviceControl, CommandNames commandName)
        {
            // Uses the same missing-key rule as GetKey, for the frame the key is released.
            return inputDeviceControl.ContainsKey(commandName) && inputDeviceControl[commandName].GetKeyUp();
        }

        /// <summary>
        /// 버튼 눌림 확인
        /// </summary>
        public static bool GetButton(this Dictionary<CommandNames, XInputButton> inputDeviceControl,
            CommandNames commandName, InputDevices inputDevice)
        {
            // The pad variants need both a mapped command and a joystick ID from GameOption for
            // the device. A missing key or an ID of zero or less falls through to false.
            if (inputDeviceControl.ContainsKey(commandName))
            {
                XInputButton button = inputDeviceControl[commandName];
                // The ID is looked up again on every call; nothing is cached here.
                int joystickID = GameOption.GetJoystickID(inputDevice);
                if (joystickID > 0)
                {
                    return button.GetButton(joystickID);
                }
            }
            return false;
        }

        /// <summary>
        /// 버튼 누름 시작 확인
        /// </summary>
        public static bool GetButtonDown(this Dictionary<CommandNames, XInputButton> inputDeviceControl,
            CommandNames commandName, InputDevices inputDevice)
        {
            if (inputDeviceControl.ContainsKey(commandName))
            {
                XInputButton button = inputDeviceControl[commandName];
                int joystickID = GameOption.GetJoystickID(inputDevice);
                if (joystickID > 0)
                {
                    return button.GetButtonDown(joystickID);
                }
            }
            return false;
        }

        /// <summary>
        /// 버튼 누름 해제 확인
        /// </summary>
        public static bool GetButtonUp(this Dictionary<CommandNames, XInputButton> inputDeviceControl,
            CommandNames commandName, InputDevices inputDevice)
        {
            if (inputDeviceControl.ContainsKey(commandName))
            {
                XInputButton button = inputDeviceControl[commandName];
                int joystickID = GameOption.GetJoystickID(inputDevice);
                if (joystickID > 0)
                {
                    return button.GetButtonUp(joystickID);
                }
            }
            return false;
        }

        /// <summary>
        /// 축 입력값 확인
        /// </summary>
        public static float GetAxis(this Dictionary<CommandNames, XInputButton> inputDeviceControl,
            CommandNames commandName, InputDevices inputDevice)
        {
            // Uses the same gate as the button checks, but the fallback is 0.0f, so an unmapped
            // command or an unresolved device reads as no axis input.
            if (inputDeviceControl.ContainsKey(commandName))
            {
                XInputButton button = inputDeviceControl[commandName];
                int joystickID = GameOption.GetJoystickID(inputDevice);
                if (joystickID > 0)
                {
                    return button.GetAxis(joystickID);
                }
            }
            return 0.0f;
        }

        /// <summary>
        /// 축 누름 시작 확인
        /// </summary>
        public static bool GetAxisDown(this Dictionary<CommandNames, XInputButton> inputDeviceControl,
            CommandNames commandName, InputDevices inputDevice)
        {
            // Edge detection for an axis is delegated to XInputButton.GetAxisDown with the
            // resolved ID. This wrapper only adds the map and device gate.
            if (inputDeviceControl.ContainsKey(commandName))
            {
                XInputButton button = inputDeviceControl[commandName];
                int joystickID = GameOption.GetJoystickID(inputDevice);
                if (joystickID > 0)
                {
                    return button.GetAxisDown(joystickID);
                }
            }
            return false;
        }

        #endregion

        #region XInputButton Extensions

        /// <summary>
        /// 버튼 눌림 확인
        /// </summary>
        public static bool GetButton(this XInputButton inputButton, InputDevices inputDevice)
        {
            // Single-button overloads skip the map lookup and apply only the device gate. The &&
            // short-circuits, so the button is never queried with a non-positive ID.
            int joystickID = GameOption.GetJoystickID(inputDevice);
            return joystickID > 0 && inputButton.GetButton(joystickID);
        }

        /// <summary>
        /// 버튼 누름 시작 확인
        /// </summary>
        public static bool GetButtonDown(this XInputButton inputButton, InputDevices inputDevice)
        {
            int joystickID = GameOption.GetJoystickID(inputDevice);
            return joystickID > 0 && inputButton.GetButtonDown(joystickID);
        }

        /// <summary>
        /// 버튼 누름 해제 확인
        /// </summary>
        public static bool GetButtonUp(this XInputButton inputButton, InputDevices inputDevice)
        {
            int joystickID = GameOption.GetJoystickID(inputDevice);
            return joystickID > 0 && inputButton.GetButtonUp(joystickID);
        }

        /// <summary>
        /// 축 입력값 확인
        /// </summary>
        public static float GetAxis(this XInputButton inputButton, InputDevices inputDevice)
        {
            // Returns 0.0f when the device resolves to no positive joystick ID, matching the
            // dictionary overload.
            int joystickID = GameOption.GetJoystickID(inputDevice);
            if (joystickID > 0)
            {
                return inputButton.GetAxis(joystickID);
            }
            return 0.0f;
        }

        /// <summary>
        /// 축 누름 시작 확인
        /// </summary>
        public static bool GetAxisDown(this XInputButton inputButton, InputDevices inputDevice)
        {
            int joystickID = GameOption.GetJoystickID(inputDevice);
            return joystickID > 0 && inputButton.GetAxisDown(joystickID);
        }

        /// <summary>
        /// 축 누름 해제 확인
        /// </summary>
        public static bool GetAxisUp(this XInputButton inputButton, InputDevices inputDevice)
        {
            int joystickID = GameOption.GetJoystickID(inputDevice);
            // Axis release uses the same device gate as axis press.
            return joystickID > 0 && inputButton.GetAxisUp(joystickID);
        }

        #endregion
    }
}
