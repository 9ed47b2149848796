/*
 * Supplies the default keyboard bindings and the rules for which keys and commands may not be
 * rebound. CreateDefault builds a fresh command-to-KeyCode dictionary, and AddMissingInput adds
 * defaults only for commands absent from a loaded dictionary. The two Check methods answer through
 * switch statements that fall back to false. Unlike the pad profiles, it has a single set of
 * movement and UI directions and no analog helpers.
 */
namespace ObmeRix.Data.Game
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary> 키보드 프로필 </summary>
    public static class KeyboardProfile
    {
        /// <summary>
        /// Returns a new dictionary on each call. One key may drive several commands: Z serves Jump
        /// and DownJump, Space serves Talk and Submit, and Escape serves Pause, Cancel and Cancel2.
        /// Each command appears only once, since Dictionary.Add throws on a repeated key.
        /// </summary>
        public static Dictionary<CommandNames, XInputButton> CreateDefault()
        {
            var dictionary = new Dictionary<CommandNames, XInputButton>();
            // Movement and UI navigation are separate commands bound to the same arrow keys, so
            // rebinding one leaves the other on the arrows.
            dictionary.Add(CommandNames.DirectionUp, new XInputButton(KeyCode.UpArrow));
            dictionary.Add(CommandNames.DirectionDown, new XInputButton(KeyCode.DownArrow));
            dictionary.Add(CommandNames.DirectionLeft, new XInputButton(KeyCode.LeftArrow));
            dictionary.Add(CommandNames.DirectionRight, new XInputButton(KeyCode.RightArrow));
            dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(KeyCode.UpArrow));
            dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(KeyCode.DownArrow));
            dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(KeyCode.LeftArrow));
            dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(KeyCode.RightArrow));

            dictionary.Add(CommandNames.Jump, new XInputButton(KeyCode.Z));
            dictionary.Add(CommandNames.DownJump, new XInputButton(KeyCode.Z));
            dictionary.Add(CommandNames.Attack, new XInputButton(KeyCode.X));
            dictionary.Add(CommandNames.Dash, new XInputButton(KeyCode.C));
            dictionary.Add(CommandNames.SubWeapon, new XInputButton(KeyCode.A));
            dictionary.Add(CommandNames.Skill, new XInputButton(KeyCode.S));
            dictionary.Add(CommandNames.ActiveGear, new XInputButton(KeyCode.F));
            dictionary.Add(CommandNames.ActiveCore, new XInputButton(KeyCode.V));

            dictionary.Add(CommandNames.Interaction, new XInputButton(KeyCode.E));
            dictionary.Add(CommandNames.Reload, new XInputButton(KeyCode.R));
            // Parrying is bound only in this method. AddMissingInput never adds it, and
            // CheckUnreplaceableCommand reports it as not replaceable.
            dictionary.Add(CommandNames.Parrying, new XInputButton(KeyCode.LeftShift));
            dictionary.Add(CommandNames.Talk, new XInputButton(KeyCode.Space));

            dictionary.Add(CommandNames.Pause, new XInputButton(KeyCode.Escape));
            dictionary.Add(CommandNames.Information, new XInputButton(KeyCode.Tab));

            dictionary.Add(CommandNames.Submit, new XInputButton(KeyCode.Space));
            // Submit2 and Cancel2 also exist only in this method, so a loaded dictionary that
            // lacks them will not get them from AddMissingInput.
            dictionary.Add(CommandNames.Submit2, new XInputButton(KeyCode.Return));
            dictionary.Add(CommandNames.Cancel, new XInputButton(KeyCode.Escape));
            dictionary.Add(CommandNames.Cancel2, new XInputButton(KeyCode.Escape));

            dictionary.Add(CommandNames.PrevPage, new XInputButton(KeyCode.Q));
            dictionary.Add(CommandNames.NextPage, new XInputButton(KeyCode.W));

            return dictionary;
        }

        public static bool AddMissingInput(ref Dictionary<CommandNames, XInputButton> dictionary)
        {
            // Turns true on the first added default and stays true, which tells the caller whether
            // anything changed. The ref is not required, because the dictionary is only mutated
            // and never replaced. The argument must not be null, since ContainsKey would throw.
            var retValue = false;
            // Each check is independent, so only absent commands are filled and existing bindings
            // are never overwritten. On an empty dictionary this adds 25 entries: the 28 from
            // CreateDefault minus Parrying, Submit2 and Cancel2.
            if (!dictionary.ContainsKey(CommandNames.DirectionUp))
            {
                dictionary.Add(CommandNames.DirectionUp, new XInputButton(KeyCode.UpArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionDown))
            {
                dictionary.Add(CommandNames.DirectionDown, new XInputButton(KeyCode.DownArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionLeft))
            {
                dictionary.Add(CommandNames.DirectionLeft, new XInputButton(KeyCode.LeftArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DirectionRight))
            {
                dictionary.Add(CommandNames.DirectionRight, new XInputButton(KeyCode.RightArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionUp))
            {
                dictionary.Add(CommandNames.UIDirectionUp, new XInputButton(KeyCode.UpArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionDown))
            {
                dictionary.Add(CommandNames.UIDirectionDown, new XInputButton(KeyCode.DownArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionLeft))
            {
                dictionary.Add(CommandNames.UIDirectionLeft, new XInputButton(KeyCode.LeftArrow));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.UIDirectionRight))
            {
                dictionary.Add(CommandNames.UIDirectionRight, new XInputButton(KeyCode.RightArrow));
                retValue = true;
            }

            // Every key added in this method equals the key CreateDefault gives the same command,
            // so a filled-in save matches a fresh profile for these commands.
            if (!dictionary.ContainsKey(CommandNames.Jump))
            {
                dictionary.Add(CommandNames.Jump, new XInputButton(KeyCode.Z));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.DownJump))
            {
                dictionary.Add(CommandNames.DownJump, new XInputButton(KeyCode.Z));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Dash))
            {
                dictionary.Add(CommandNames.Dash, new XInputButton(KeyCode.C));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Attack))
            {
                dictionary.Add(CommandNames.Attack, new XInputButton(KeyCode.X));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Skill))
            {
                dictionary.Add(CommandNames.Skill, new XInputButton(KeyCode.S));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Submit))
            {
                dictionary.Add(CommandNames.Submit, new XInputButton(KeyCode.Space));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Cancel))
            {
                dictionary.Add(CommandNames.Cancel, new XInputButton(KeyCode.Escape));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.SubWeapon))
            {
                dictionary.Add(CommandNames.SubWeapon, new XInputButton(KeyCode.A));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.ActiveGear))
            {
                dictionary.Add(CommandNames.ActiveGear, new XInputButton(KeyCode.F));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.PrevPage))
            {
                dictionary.Add(CommandNames.PrevPage, new XInputButton(KeyCode.Q));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.ActiveCore))
            {
                dictionary.Add(CommandNames.ActiveCore, new XInputButton(KeyCode.V));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.NextPage))
            {
                dictionary.Add(CommandNames.NextPage, new XInputButton(KeyCode.W));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Reload))
            {
                dictionary.Add(CommandNames.Reload, new XInputButton(KeyCode.R));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Interaction))
            {
                dictionary.Add(CommandNames.Interaction, new XInputButton(KeyCode.E));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Talk))
            {
                dictionary.Add(CommandNames.Talk, new XInputButton(KeyCode.Space));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Pause))
            {
                dictionary.Add(CommandNames.Pause, new XInputButton(KeyCode.Escape));
                retValue = true;
            }

            if (!dictionary.ContainsKey(CommandNames.Information))
            {
                dictionary.Add(CommandNames.Information, new XInputButton(KeyCode.Tab));
                retValue = true;
            }

            // True means the dictionary changed. False means all 25 listed commands were already
            // present.
            return retValue;
        }

        public static bool CheckUnreplaceableKey(KeyCode keyCode)
        {
            // Returns true only for Pause, Escape, ScrollLock, LeftCommand, SysReq and Menu; every
            // other KeyCode, including letters and arrows, returns false. Escape is both an
            // unreplaceable key and the default for Pause, Cancel and Cancel2.
            switch (keyCode)
            {
                case KeyCode.Pause:
                case KeyCode.Escape:
                case KeyCode.ScrollLock:
                case KeyCode.LeftCommand:
                case KeyCode.SysReq:
                case KeyCode.Menu:
                    return true;
                default:
                    return false;
            }
        }

        public static bool CheckUnreplaceableCommand(CommandNames commandName)
        {
            // Eight commands are locked on the keyboard. The direction commands are not among
            // them, unlike in the pad profiles, so arrow bindings may be changed here. Back,
            // DebugCommand and DebugIngameMenu are locked even though CreateDefault gives them no
            // key.
            switch (commandName)
            {
                case CommandNames.Parrying:
                case CommandNames.Submit:
                case CommandNames.Submit2:
                case CommandNames.Cancel:
                case CommandNames.Cancel2:
                case CommandNames.Back:
                case CommandNames.DebugCommand:
                case CommandNames.DebugIngameMenu:
                    return true;
                default:
                    return false;
            }
        }
    }
}
