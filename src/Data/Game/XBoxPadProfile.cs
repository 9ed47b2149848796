/*
 * Supplies the default Xbox pad bindings and the rules for which commands, button IDs and analog
 * IDs may not be rebound. CreateDefault builds a fresh command-to-input dictionary, and
 * AddMissingInput fills in absent commands with the same values, so on an empty dictionary both
 * yield the same 33 entries. The Check methods and GetAnalogName map IDs through switch
 * statements. GetAnalogName negates the value for the horizontal DPad ID when it builds the label.
 */
namespace ObmeRix.Data.Game
{
    using System.Collections.Generic;

    /// <summary> 엑스박스 패드 프로필 </summary>
    public static class XBoxPadProfile
    {
        /// <summary>
        /// Returns a new dictionary on each call. Jump, DownJump and Submit share button 0, and
        /// Dash and Cancel share button 1; this sharing is allowed because only commands are keys.
        /// </summary>
        public static Dictionary<CommandNames, XInputButton> CreateDefault()
        {
            var dictionary = new Dictionary<CommandNames, XInputButton>();
            // The two-argument form uses the IDs that GetAnalogName names, so (0, -1) is Left
            // Stick X with value -1.
            dictionary.Add(CommandNames.DirectionLeft, new XInputButton(0, -1));
            dictionary.Add(CommandNames.DirectionRight, new XInputButton(0, 1));
            dictionary.Add(CommandNames.DirectionUp, new XInputButton(1, 1));
            dictionary.Add(CommandNames.DirectionDown, new XInputButton(1, -1));

            // Here the DPad X axis is ID 5, and Left2 uses value 1 while Right2 uses -1, the
            // reverse of the stick pairs above. GetAnalogName(5, 1) negates the value and returns
            // "DPad X -1", so the label for Left2 shows the negative side.
            dictionary.Add(CommandNames.DirectionLeft2, new XInputButton(5, 1));
            dictionary.Add(CommandNames.DirectionRight2, new XInputButton(5, -1));
            dictionary.Add(CommandNames.DirectionUp2, new XInputButton(6, 1));
            dictionary.Add(CommandNames.DirectionDown2, new XInputButton(6, -1));

            dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(0, -1));
            dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(0, 1));
            dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(1, 1));
            dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(1, -1));

            dictionary.Add(CommandNames.UIDirectionLeft2, new XInputButton(5, 1));
            dictionary.Add(CommandNames.UIDirectionRight2, new XInputButton(5, -1));
            dictionary.Add(CommandNames.UIDirectionUp2, new XInputButton(6, 1));
            dictionary.Add(CommandNames.UIDirectionDown2, new XInputButton(6, -1));

            // Interaction and Talk reuse the DPad Y pairs (6, 1) and (6, -1), the same pairs as
            // DirectionUp2 and DirectionDown2.
            dictionary.Add(CommandNames.Interaction, new XInputButton(6, 1));
            dictionary.Add(CommandNames.Talk, new XInputButton(6, -1));

            dictionary.Add(CommandNames.Jump, new XInputButton(0));
            dictionary.Add(CommandNames.DownJump, new XInputButton(0));
            dictionary.Add(CommandNames.Dash, new XInputButton(1));

            dictionary.Add(CommandNames.Attack, new XInputButton(2));
            dictionary.Add(CommandNames.Skill, new XInputButton(3));
            dictionary.Add(CommandNames.Submit, new XInputButton(0));

            dictionary.Add(CommandNames.Cancel, new XInputButton(1));
            // Reload and SubWeapon split analog 2, which GetAnalogName labels Trigger, by sign: -1
            // for Reload and 1 for SubWeapon.
            dictionary.Add(CommandNames.Reload, new XInputButton(2, -1));
            dictionary.Add(CommandNames.SubWeapon, new XInputButton(2, 1));
            dictionary.Add(CommandNames.ActiveGear, new XInputButton(4));
            dictionary.Add(CommandNames.PrevPage, new XInputButton(4));
            dictionary.Add(CommandNames.ActiveCore, new XInputButton(5));
            dictionary.Add(CommandNames.NextPage, new XInputButton(5));

            // Pause uses button 7 and Information uses button 6, both IDs that
            // CheckUnreplaceableButton locks. Information takes the single-argument form 6, which
            // differs from the analog pair (6, 1) used by Interaction.
            dictionary.Add(CommandNames.Pause, new XInputButton(7));
            dictionary.Add(CommandNames.Information, new XInputButton(6));
            return dictionary;
        }

        public static bool AddMissingInput(ref Dictionary<CommandNames, XInputButton> dictionary)
        {
            // Set on the first added default and never reset, so the return value tells whether
            // the passed dictionary changed. The dictionary is mutated in place and must not be
            // null.
            var retValue = false;
            // Every value added below equals the one CreateDefault uses for the same command. Each
            // block is skipped when its command is already bound, so saved bindings are kept.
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
                dictionary.Add(CommandNames.DirectionLeft2, new XInputButton(5, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionRight2))
            {
                dictionary.Add(CommandNames.DirectionRight2, new XInputButton(5, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionUp2))
            {
                dictionary.Add(CommandNames.DirectionUp2, new XInputButton(6, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionDown2))
            {
                dictionary.Add(CommandNames.DirectionDown2, new XInputButton(6, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionLeft))
            {
                dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(0, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionRight))
            {
                dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(0, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionUp))
            {
                dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(1, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionDown))
            {
                dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(1, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionLeft2))
            {
                dictionary.Add(CommandNames.UIDirectionLeft2, new XInputButton(5, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionRight2))
            {
                dictionary.Add(CommandNames.UIDirectionRight2, new XInputButton(5, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionUp2))
            {
                dictionary.Add(CommandNames.UIDirectionUp2, new XInputButton(6, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionDown2))
            {
                dictionary.Add(CommandNames.UIDirectionDown2, new XInputButton(6, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Jump))
            {
                dictionary.Add(CommandNames.Jump, new XInputButton(0));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DownJump))
            {
                dictionary.Add(CommandNames.DownJump, new XInputButton(0));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Dash))
            {
                dictionary.Add(CommandNames.Dash, new XInputButton(1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Attack))
            {
                dictionary.Add(CommandNames.Attack, new XInputButton(2));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Skill))
            {
                dictionary.Add(CommandNames.Skill, new XInputButton(3));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Submit))
            {
                dictionary.Add(CommandNames.Submit, new XInputButton(0));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Cancel))
            {
                dictionary.Add(CommandNames.Cancel, new XInputButton(1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.SubWeapon))
            {
                dictionary.Add(CommandNames.SubWeapon, new XInputButton(2, 1));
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
                dictionary.Add(CommandNames.Reload, new XInputButton(2, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Interaction))
            {
                dictionary.Add(CommandNames.Interaction, new XInputButton(6, 1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Talk))
            {
                dictionary.Add(CommandNames.Talk, new XInputButton(6, -1));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Pause))
            {
                dictionary.Add(CommandNames.Pause, new XInputButton(7));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Information))
            {
                dictionary.Add(CommandNames.Information, new XInputButton(6));
                retValue = true;
            }

            // False means all 33 listed commands were already present.
            return retValue;
        }

        // 교체 불가능한 커맨드를 확인 합니다.
        public static bool CheckUnreplaceableCommand(CommandNames commandName)
        {
            // Returns true for the 20 listed commands: every Direction, Direction2, UIDirection
            // and UIDirection2 command, plus Submit, Submit2, Cancel and Cancel2. All other
            // commands return false.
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
            // Only buttons 6 and 7 are locked, which are the defaults for Information and Pause.
            switch (buttonID)
            {
                case 6:
                case 7:
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckUnreplaceableAnalog(int analogID)
        {
            // Locks 0, 1, 3 and 4, the IDs GetAnalogName names as the left and right stick axes.
            // The trigger IDs (2, 9) and DPad IDs (5, 6) return false and stay available as
            // inputs.
            switch (analogID)
            {
                case 0:
                case 1:
                case 3:
                case 4:
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckInvertAnalog(int analogID)
        {
            // Always false, whatever the ID, so no analog ID is treated as inverted for this pad.
            return false;
        }

        public static string GetAnalogName(int analogID, int value)
        {
            // IDs 2 and 9 both read as Trigger, ID 10 returns a fixed label without the value, and
            // unlisted IDs such as 7 or 8 return an empty string. For example, (3, -1) gives
            // "Right Stick X -1".
            switch (analogID)
            {
                case 0:
                    return string.Format("Left Stick X {0}", value);
                case 1:
                    return string.Format("Left Stick Y {0}", value);
                case 2:
                case 9:
                    return string.Format("Trigger {0}", value);
                case 3:
                    return string.Format("Right Stick X {0}", value);
                case 4:
                    return string.Format("Right Stick Y {0}", value);
                case 5:
                    // The value is negated only for this ID, so (5, -1) reads "DPad X 1".
                    return string.Format("DPad X {0}", -value);
                case 6:
                    return string.Format("DPad Y {0}", value);
                case 10:
                    return "Analog 10";
                default:
                    return "";
            }
        }
    }
}
