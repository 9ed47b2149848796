/*
 * Reads a PlayStation-style pad into character and UI commands. AddMissingInput loads the
 * DualShock binding map and lets DualShockProfile add any absent commands. Attach finds the pad by
 * its position in the connected device names. Each refresh first resets its command. It then turns
 * paired primary/secondary direction bindings into signed axis values gated by MinAxis. Finally it
 * fills action flags through the base GetControl* helpers, which accept either axis or button
 * bindings.
 */
using System;
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using Debug = UnityEngine.Debug;

namespace ObmeRix
{
    public class InputDualShock : InputDeviceSource
    {
        /// <summary>
        /// Dead-zone threshold: a direction counts only when its reading is strictly beyond MinAxis
        /// in the expected sign. With 0, any non-zero reading counts.
        /// </summary>
        public float MinAxis;        // 최소 Axis 값

        /// <summary>
        /// Holds the reading currently being tested and is overwritten on every refresh;
        /// characterCommand and uiCommand carry the result.
        /// </summary>
        private float directionalX;  // 방향 X 값
        private float directionalY;  // 방향 Y 값

        //========================================================
        // virtual
        //--------------------------------------------------------

        public override InputDevices DeviceType
        {
            get { return InputDevices.DualShock; }
        }

        public override string Name
        {
            get { return "PlayStation Controller"; }
        }

        protected override void AddMissingInput()
        {
            inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
            // The map is written back to the input data only when the profile reports that it
            // added entries.
            if (DualShockProfile.AddMissingInput(ref inputDeviceControl))
            {
                GameApp.data.input.SetInputDeviceControl(DeviceType, inputDeviceControl);
            }
        }

        /// <summary>
        /// 캐릭터 입력 데이터를 갱신함
        /// </summary>
        public override void RefreshForCharacter()
        {
            // Reset runs before the data check, so with no game data the command is left empty
            // instead of holding last frame's input.
            characterCommand.Reset();
            if (GameApp.data == null)
            {
                return;
            }

            // 방향 (Left, Right)
            directionalX = GetAxis(new CommandNames[] { CommandNames.DirectionLeft, CommandNames.DirectionLeft2 });
            // Left is tested first and only its negative side counts, so left wins when both sides
            // are past the dead zone. Right is read only as a fallback, and only its positive side
            // counts. Example with MinAxis 0.2: left -0.5 gives -0.5. Left -0.1 with right 0.6
            // gives 0.6. Left -0.1 with right 0.1 gives 0.
            if (directionalX < -MinAxis)
            {
                characterCommand.directionalX = directionalX;
            }
            else
            {
                directionalX = GetAxis(new CommandNames[] { CommandNames.DirectionRight,
                    CommandNames.DirectionRight2 });
                if (directionalX > MinAxis)
                {
                    characterCommand.directionalX = directionalX;
                }
                else
                {
                    characterCommand.directionalX = 0f;
                }
            }

            // 방향 (Up, Down)
            directionalY = GetAxis(new CommandNames[] { CommandNames.DirectionUp, CommandNames.DirectionUp2 });
            // Up is positive and tested first; down must read below -MinAxis. The fallback order
            // is the same as for X.
            if (directionalY > MinAxis)
            {
                characterCommand.directionalY = directionalY;
            }
            else
            {
                directionalY = GetAxis(new CommandNames[] { CommandNames.DirectionDown,
                    CommandNames.DirectionDown2 });
                if (directionalY < -MinAxis)
                {
                    characterCommand.directionalY = directionalY;
                }
                else
                {
                    characterCommand.directionalY = 0f;
                }
            }

            // Edge flags come from GetControlDown and GetControlUp, so each binding may be a
            // button or an axis.
            characterCommand.jumpDown = GetControlDown(CommandNames.Jump);
            characterCommand.jumpUp = GetControlUp(CommandNames.Jump);
            characterCommand.dash = GetControlDown(CommandNames.Dash);

            characterCommand.attackDown = GetControlDown(CommandNames.Attack);
            // Releasing Attack reports chargeUp. This path sets neither skillUp nor parrying.
            characterCommand.chargeUp = GetControlUp(CommandNames.Attack);
            characterCommand.skillDown = GetControlDown(CommandNames.Skill);

            characterCommand.interaction = GetControlDown(CommandNames.Interaction);
            characterCommand.talk = GetControlDown(CommandNames.Talk);

            characterCommand.activeGear = GetControlDown(CommandNames.ActiveGear);
            characterCommand.hyperCore = GetControlDown(CommandNames.ActiveCore);
            characterCommand.subWeapon = GetControlDown(CommandNames.SubWeapon);
            characterCommand.reload = GetControlDown(CommandNames.Reload);

            // While a control is held, its timer adds this frame's deltaTime; otherwise it drops
            // to 0. Example: three held frames of 0.016 s give 0.048. On the release frame
            // chargeUp is true while chargeHold is already 0. A consumer wanting the final hold
            // time must keep the previous frame's value.
            chargeHold = GetControlValue(CommandNames.Attack) ? chargeHold + Time.deltaTime : 0f;
            skillHold = GetControlValue(CommandNames.Skill) ? skillHold + Time.deltaTime : 0f;
            characterCommand.chargeHold = chargeHold;
            characterCommand.skillHold = skillHold;
        }

        /// <summary>
        /// UI 입력 데이터를 갱신함
        /// </summary>
        public override void RefreshForUI()
        {
            // Direction handling is the same as in the character path, but on the UI* commands.
            uiCommand.Reset();

            // 방향 (Left, Right)
            directionalX = GetAxis(new CommandNames[] { CommandNames.UIDirectionLeft, CommandNames.UIDirectionLeft2 });
            if (directionalX < -MinAxis)
            {
                uiCommand.directionalX = directionalX;
            }
            else
            {
                directionalX = GetAxis(new CommandNames[] { CommandNames.UIDirectionRight,
                    CommandNames.UIDirectionRight2 });
                if (directionalX > MinAxis)
                {
                    uiCommand.directionalX = directionalX;
                }
                else
                {
                    uiCommand.directionalX = 0f;
                }
            }

            // 방향 (Up, Down)
            directionalY = GetAxis(new CommandNames[] { CommandNames.UIDirectionUp, CommandNames.UIDirectionUp2 });
            if (directionalY > MinAxis)
            {
                uiCommand.directionalY = directionalY;
            }
            else
            {
                directionalY = GetAxis(new CommandNames[] { CommandNames.UIDirectionDown,
                    CommandNames.UIDirectionDown2 });
                if (directionalY < -MinAxis)
                {
                    uiCommand.directionalY = directionalY;
                }
                else
                {
                    uiCommand.directionalY = 0f;
                }
            }

            // Submit is a three-way choice in priority order. The press frame sets submit. The
            // release frame sets dragUp and zeroes the timers. While held, upgradeTime gains
            // deltaTime, upgradeRate becomes its fraction of one second clamped to 0..1, and drag
            // turns true past one second. Example: 0.5 s held gives rate 0.5 and drag false; 1.2 s
            // gives rate 1 and drag true.
            if (GetControlDown(CommandNames.Submit))
            {
                uiCommand.submit = true;
            }
            else if (GetControlUp(CommandNames.Submit))
            {
                uiCommand.dragUp = true;
                uiCommand.upgradeTime = 0f;
                uiCommand.upgradeRate = 0f;
            }
            else if (GetControlValue(CommandNames.Submit))
            {
                uiCommand.upgradeTime += Time.deltaTime;
                uiCommand.upgradeRate = Mathf.Clamp01(uiCommand.upgradeTime / 1f);
                uiCommand.drag = uiCommand.upgradeTime > 1f;
            }

            // Cancel, Pause and Information report press edges only.
            uiCommand.cancel = GetControlDown(CommandNames.Cancel);
            uiCommand.pause = GetControlDown(CommandNames.Pause);
            uiCommand.information = GetControlDown(CommandNames.Information);
        }

        public override void ResetCharacterHoldValue()
        {
            // Resets only the command's hold data; this object's chargeHold and skillHold fields
            // are not touched.
            characterCommand.ResetHold();
        }

        public override void ResetUIHoldValue()
        {
            uiCommand.ResetHold();
        }

        protected override bool CheckInvertAnalog(int analogID)
        {
            // Lets the base GetAxis(CommandNames[]) flip readings for analog IDs that the
            // DualShock profile marks as inverted.
            return DualShockProfile.CheckInvertAnalog(analogID);
        }

        public override void Attach(string[] deviceNames)
        {
            // 연결된 컨트롤러 목록에 DualShock 패드가 있는지 확인
            for (int i = 0; i < deviceNames.Length; i++)
            {
                // Names are lower-cased before matching, so ContainsDeviceName receives lower-case
                // text. Empty names are skipped.
                string s = deviceNames[i].ToLower();
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }
                if (!DualShockProfile.ContainsDeviceName(s))
                {
                    continue;
                }
                // The first match wins and its 1-based index becomes JoystickID. Example: an empty
                // name, a non-matching name, then a match at index 2 gives JoystickID 3.
                isAttached = true;
                JoystickID = i + 1;
                return;
            }

            // No match clears both fields, marking the pad as detached.
            isAttached = false;
            JoystickID = 0;
        }
    }
}
