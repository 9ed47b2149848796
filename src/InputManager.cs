/*
 * Holds global input state in static fields. One part stores the latest character and UI commands,
 * hands out clones and creates an empty command on first read. The other part records a single
 * captured input for rebinding. ChangeKey, ChangeButton and ChangeAnalog each store one kind of
 * input and zero the rest, and the Reset* methods clear parts of that capture. Nothing here polls
 * devices; callers must push the values in.
 */
using UnityEngine;
using UnityEngine.Events;
using ObmeRix.Data;

namespace ObmeRix
{
    public static class InputManager
    {
        public static InputSystem InputSystem { get; set; }

        /// <summary>
        /// These are null until set or first read; the getters create a default command at that
        /// point.
        /// </summary>
        private static CommandInfo commandCharacter;
        private static UICommandInfo commandUI;

        /// <summary>
        /// The most recently captured rebinding input, written by the Change* and Reset* methods
        /// below.
        /// </summary>
        private static KeyCode keyCode;
        private static int buttonID;
        private static int analogID;
        private static int analogValue;
        private static int joystickID;

        public static void SetCharacterCommand(CommandInfo command)
        {
            // Stores the reference as given; GetCharacterCommand clones it on each read.
            commandCharacter = command;
        }

        public static void SetUICommand(UICommandInfo command)
        {
            commandUI = command;
        }

        public static CommandInfo GetCharacterCommand()
        {
            if (commandCharacter == null)
            {
                commandCharacter = new CommandInfo();
            }
            // Callers get Clone() of the stored command rather than the field itself.
            return commandCharacter.Clone();
        }

        public static void ResetCharacterCommand()
        {
            // Does nothing when no command has been stored or created yet.
            if (commandCharacter != null)
            {
                commandCharacter.Reset();
            }
        }

        public static UICommandInfo GetUICommand()
        {
            if (commandUI == null)
            {
                commandUI = new UICommandInfo();
            }
            return commandUI.Clone();
        }

        public static void ResetUICommand()
        {
            if (commandUI != null)
            {
                commandUI.Reset();
            }
        }

        public static void ChangeKey(KeyCode _keyCode)
        {
            // Each Change* method sets one kind of input and zeroes the others. Example:
            // ChangeButton(2, 5) leaves KeyCode at 0 (KeyCode.None), with ButtonID 5 and
            // JoystickID 2.
            keyCode = _keyCode;
            buttonID = 0;
            analogID = 0;
            analogValue = 0;
            joystickID = 0;
        }

        public static void ChangeButton(int _joystickID, int _buttonID)
        {
            keyCode = 0;
            buttonID = _buttonID;
            analogID = 0;
            analogValue = 0;
            joystickID = _joystickID;
        }

        public static void ChangeAnalog(int _joystickID, int _analogID, int _analogValue)
        {
            keyCode = 0;
            buttonID = 0;
            analogID = _analogID;
            analogValue = _analogValue;
            joystickID = _joystickID;
        }

        /// <summary>
        /// This and the next two partial resets each clear one field and leave the rest of the
        /// capture intact.
        /// </summary>
        public static void ResetChangeKey()
        {
            keyCode = 0;
        }

        public static void ResetChangeJoystick()
        {
            joystickID = 0;
        }

        public static void ResetChangeButton()
        {
            buttonID = 0;
        }

        public static void ResetChangeInput()
        {
            keyCode = 0;
            // Change* methods leave an unused buttonID at 0, but a full reset sets it to -1, so
            // ButtonID < 0 identifies this reset state.
            buttonID = -1;
            analogID = 0;
            analogValue = 0;
            joystickID = 0;
        }

        public static KeyCode KeyCode
        {
            get { return keyCode; }
        }

        public static int ButtonID
        {
            get { return buttonID; }
        }

        public static int AnalogID
        {
            get { return analogID; }
        }

        public static int AnalogValue
        {
            get { return analogValue; }
        }

        public static int JoystickID
        {
            get { return joystickID; }
        }
    }
}
