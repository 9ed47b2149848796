/*
 * Supplies default gamepad bindings and the rules for which commands, button IDs and analog IDs
 * may not be rebound. CreateDefault builds a fresh command-to-input dictionary, and
 * AddMissingInput tops up a loaded one without touching existing entries. The Check methods answer
 * per ID through switch statements that fall back to false. GetAnalogName turns an analog ID and
 * value into display text, and ContainsDeviceName tests a device name against a fixed list of name
 * fragments. Every member is static and keeps no state between calls.
 */
namespace ObmeRix.Data.Game
{
    using System.Collections.Generic;

    /// <summary> 듀얼쇼크 4 프로필 </summary>
    public static class DualShockProfile
    {
        /// <summary>
        /// Builds a new dictionary on every call, so callers can edit the result without affecting
        /// later defaults. Each command is added once, since Dictionary.Add throws on a repeated
        /// key. One input may still serve several commands, because only the command is the key;
        /// button 1, for example, serves Jump, DownJump and Submit.
        /// </summary>
        public static Dictionary<CommandNames, XInputButton> CreateDefault()
        {
            var dictionary = new Dictionary<CommandNames, XInputButton>();

            // The two-argument form takes the same IDs that GetAnalogName names, with a signed
            // value second. So (0, -1) pairs Left Stick X with -1, and (1, 1) pairs Left Stick Y
            // with 1.
            dictionary.Add(CommandNames.DirectionLeft, new XInputButton(0, -1));
            dictionary.Add(CommandNames.DirectionRight, new XInputButton(0, 1));
            dictionary.Add(CommandNames.DirectionUp, new XInputButton(1, 1));
            dictionary.Add(CommandNames.DirectionDown, new XInputButton(1, -1));

            // The second direction set uses IDs 6 and 7, which GetAnalogName labels DPad X and
            // DPad Y. As a result, both the left stick and the DPad start out bound to a direction
            // set.
            dictionary.Add(CommandNames.DirectionLeft2, new XInputButton(6, -1));
            dictionary.Add(CommandNames.DirectionRight2, new XInputButton(6, 1));
            dictionary.Add(CommandNames.DirectionUp2, new XInputButton(7, 1));
            dictionary.Add(CommandNames.DirectionDown2, new XInputButton(7, -1));

            // UI navigation starts on the same stick inputs as movement, but the commands are
            // separate keys, so rebinding one set leaves the other unchanged.
            dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(0, -1));
            dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(0, 1));
            dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(1, 1));
            dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(1, -1));

            dictionary.Add(CommandNames.UIDirectionLeft2, new XInputButton(6, -1));
            dictionary.Add(CommandNames.UIDirectionRight2, new XInputButton(6, 1));
            dictionary.Add(CommandNames.UIDirectionUp2, new XInputButton(7, 1));
            dictionary.Add(CommandNames.UIDirectionDown2, new XInputButton(7, -1));

            // Interaction and Talk reuse the DPad Y pairs (7, 1) and (7, -1), the same pairs as
            // DirectionUp2 and DirectionDown2.
            dictionary.Add(CommandNames.Interaction, new XInputButton(7, 1));
            dictionary.Add(CommandNames.Talk, new XInputButton(7, -1));

            // Jump and DownJump share button 1, and Attack and Charge below share button 0.
            dictionary.Add(CommandNames.Jump, new XInputButton(1));
            dictionary.Add(CommandNames.DownJump, new XInputButton(1));
            dictionary.Add(CommandNames.Dash, new XInputButton(2));

            dictionary.Add(CommandNames.Attack, new XInputButton(0));
            dictionary.Add(CommandNames.Charge, new XInputButton(0));
            dictionary.Add(CommandNames.Skill, new XInputButton(3));
            dictionary.Add(CommandNames.Reload, new XInputButton(6));

            dictionary.Add(CommandNames.SubWeapon, new XInputButton(7));
            // ActiveGear and PrevPage share button 4, and ActiveCore and NextPage share button 5.
            dictionary.Add(CommandNames.ActiveGear, new XInputButton(4));
            dictionary.Add(CommandNames.PrevPage, new XInputButton(4));
            dictionary.Add(CommandNames.ActiveCore, new XInputButton(5));
            dictionary.Add(CommandNames.NextPage, new XInputButton(5));

            dictionary.Add(CommandNames.Information, new XInputButton(13));
            dictionary.Add(CommandNames.Pause, new XInputButton(9));

            dictionary.Add(CommandNames.Submit, new XInputButton(1));
            dictionary.Add(CommandNames.Cancel, new XInputButton(2));

            return dictionary;
        }

        /// <summary>
        /// Adds a default only for commands that have no key yet, and never overwrites a binding
        /// the player saved. It returns true if anything was added, so the caller knows to save.
        /// The dictionary must not be null, because ContainsKey would throw. Some defaults here
        /// differ from CreateDefault: Charge is never added.
        /// </summary>
        public static bool AddMissingInput(ref Dictionary<CommandNames, XInputButton> dictionary)
        {
            // Starts false and turns true on the first added entry, and it is never reset, so a
            // single missing command is enough to report a change. The ref is not needed for the
            // additions, because the method only mutates the dictionary passed in and never
            // assigns a new one.
            var retValue = false;

            // Each block is independent, so a save holding only some commands gets just the absent
            // ones, and an empty dictionary receives all 33 listed defaults. Checking first also
            // avoids the exception Add throws for a key that is already present.
            if (!dictionary.ContainsKey(CommandNames.DirectionLeft))
            {
                dictionary.Add(CommandNames.DirectionLeft, new XInputButton(0, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionRight))
            {
                dictionary.Add(CommandNames.DirectionRight, new XInputButton(0, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionUp))
            {
                dictionary.Add(CommandNames.DirectionUp, new XInputButton(1, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionDown))
            {
                dictionary.Add(CommandNames.DirectionDown, new XInputButton(1, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionLeft2))
            {
                dictionary.Add(CommandNames.DirectionLeft2, new XInputButton(6, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionRight2))
            {
                dictionary.Add(CommandNames.DirectionRight2, new XInputButton(6, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionUp2))
            {
                dictionary.Add(CommandNames.DirectionUp2, new XInputButton(7, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionDown2))
            {
                dictionary.Add(CommandNames.DirectionDown2, new XInputButton(7, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionLeft))
            {
                dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(6, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionRight))
            {
                dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(6, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionUp))
            {
                dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(7, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionDown))
            {
                dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(7, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionLeft2))
            {
                dictionary.Add(CommandNames.UIDirectionLeft2, new XInputButton(0, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionRight2))
            {
                dictionary.Add(CommandNames.UIDirectionRight2, new XInputButton(0, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionUp2))
            {
                dictionary.Add(CommandNames.UIDirectionUp2, new XInputButton(1, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionDown2))
            {
                dictionary.Add(CommandNames.UIDirectionDown2, new XInputButton(1, -1));
                retValue = true;
            }

            // From here on, every button default equals the one CreateDefault gives the same
            // command, so a command filled in for an old save gets the button a fresh profile
            // would have.
            if (!dictionary.ContainsKey(CommandNames.Jump))
            {
                dictionary.Add(CommandNames.Jump, new XInputButton(1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DownJump))
            {
                dictionary.Add(CommandNames.DownJump, new XInputButton(1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Dash))
            {
                dictionary.Add(CommandNames.Dash, new XInputButton(2));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Attack))
            {
                dictionary.Add(CommandNames.Attack, new XInputButton(0));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Skill))
            {
                dictionary.Add(CommandNames.Skill, new XInputButton(3));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Submit))
            {
                dictionary.Add(CommandNames.Submit, new XInputButton(1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Cancel))
            {
                dictionary.Add(CommandNames.Cancel, new XInputButton(2));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.SubWeapon))
            {
                dictionary.Add(CommandNames.SubWeapon, new XInputButton(7));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.ActiveGear))
            {
                dictionary.Add(CommandNames.ActiveGear, new XInputButton(4));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.PrevPage))
            {
                dictionary.Add(CommandNames.PrevPage, new XInputButton(4));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.ActiveCore))
            {
                dictionary.Add(CommandNames.ActiveCore, new XInputButton(5));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.NextPage))
            {
                dictionary.Add(CommandNames.NextPage, new XInputButton(5));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Reload))
            {
                dictionary.Add(CommandNames.Reload, new XInputButton(6));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Interaction))
            {
                dictionary.Add(CommandNames.Interaction, new XInputButton(7, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Talk))
            {
                dictionary.Add(CommandNames.Talk, new XInputButton(7, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Pause))
            {
                dictionary.Add(CommandNames.Pause, new XInputButton(9));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Information))
            {
                dictionary.Add(CommandNames.Information, new XInputButton(13));
                retValue = true;
            }

            // True tells the caller the dictionary changed. False means all 33 listed commands
            // were already present and nothing was written.
            return retValue;
        }

        // 교체 불가능한 커맨드를 확인 합니다.
        public static bool CheckUnreplaceableCommand(CommandNames commandName)
        {
            // Returns true for the 20 listed commands: every Direction, Direction2, UIDirection
            // and UIDirection2 command, plus Submit, Submit2, Cancel and Cancel2. Any other
            // command, including ones added to CommandNames later, returns false unless it is
            // listed here.
            switch (commandName)
            {
                case CommandNames.DirectionUp:
                case CommandNames.DirectionDown:
                case CommandNames.DirectionLeft:
                case CommandNames.DirectionRight:
                case CommandNames.Submit:
                case CommandNames.Submit2:
                case CommandNames.Cancel:
                case CommandNames.Cancel2:
                case CommandNames.UIDirectionUp:
                case CommandNames.UIDirectionDown:
                case CommandNames.UIDirectionLeft:
                case CommandNames.UIDirectionRight:
                case CommandNames.UIDirectionUp2:
                case CommandNames.UIDirectionDown2:
                case CommandNames.UIDirectionLeft2:
                case CommandNames.UIDirectionRight2:
                case CommandNames.DirectionUp2:
                case CommandNames.DirectionDown2:
                case CommandNames.DirectionLeft2:
                case CommandNames.DirectionRight2:
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckUnreplaceableButton(int buttonID)
        {
            // Only IDs 8, 9, 12 and 13 are locked. This set includes 9 and 13, which CreateDefault
            // assigns to Pause and Information.
            switch (buttonID)
            {
                case 8:
                case 9:
                case 12:
                case 13:
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckInvertAnalog(int analogID)
        {
            // Only analog ID 5 reports as inverted. Any other ID returns false, including 2, the
            // other axis GetAnalogName assigns to the right stick.
            switch (analogID)
            {
                case 5: // R3 Y
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckUnreplaceableAnalog(int analogID)
        {
            // Locks the four stick IDs 0, 1, 2 and 5. The DPad IDs 6 and 7 return false here, so a
            // DPad axis is not refused as an input by this check.
            switch (analogID)
            {
                case 0: // L3 X
                case 1: // L3 Y
                case 2: // R3 X
                case 5: // R3 Y
                    return true;
                default:
                    return false;
            }
        }

        public static string GetAnalogName(int analogID, int value)
        {
            // For example, GetAnalogName(6, -1) returns "DPad X -1". IDs 3, 4 and any other
            // unlisted ID return an empty string rather than a name.
            switch (analogID)
            {
                case 0:
                    return string.Format("Left Stick X {0}", value);
                case 1:
                    return string.Format("Left Stick Y {0}", value);
                case 2:
                    return string.Format("Right Stick X {0}", value);
                case 5:
                    return string.Format("Right Stick Y {0}", value);
                case 6:
                    return string.Format("DPad X {0}", value);
                case 7:
                    return string.Format("DPad Y {0}", value);
                default:
                    return "";
            }
        }

        public static bool ContainsDeviceName(string deviceName)
        {
            // The fragments are stored in lowercase because the input is lowercased before
            // matching. A new entry containing capital letters would never match.
            string[] deviceNameList = new string[8]
            {
                "wireless controller", // 실제 PS4 Controller 이름
                "playstation(r)3conteroller",
                "twin usb joystick",
                "motioninjoy virtual game controller",
                "dual", // 비슷한 DualShock4 디바이스 이름
                "nacon", // 비슷한 DualShock4 디바이스 이름
                "ps4", // 비슷한 DualShock4 디바이스 이름
                "ps5",  // 비슷한 DualShock5 디바이스 이름
            };

            foreach (var name in deviceNameList)
            {
                // Substring matching makes short fragments broad: "Wireless Controller" matches
                // the first entry, and any name containing "dual", "nacon", "ps4" or "ps5" matches
                // as well. A null name skips every entry and ends in false. ToLower uses the
                // current culture.
                if (deviceName != null && deviceName.ToLower().Contains(name))
                    return true;
            }

            return false;
        }
    }
}
