/*
 * Reads an Xbox-style pad, or any pad the DualShock profile does not recognise, into character and
 * UI commands. It mirrors the DualShock reader. AddMissingInput tops up the XBoxPad binding map
 * through XBoxPadProfile and saves it only when entries were added. Each refresh gates paired
 * direction bindings by MinAxis and fills action flags from the base GetControl* helpers.
 * CheckInvertAnalog is not overridden, so this device's axis readings are never flipped.
 */
using System;
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using Debug = UnityEngine.Debug;

namespace ObmeRix
{
    public class InputXBoxPad : InputDeviceSource
    {
        /// <summary>
        /// A direction reading counts only when it is strictly beyond this threshold in the
        /// expected sign.
        /// </summary>
        public float MinAxis;        // 최소 Axis 값

        /// <summary>
        /// Holds the reading currently being tested and is overwritten on every refresh.
        /// </summary>
        private float directionalX;  // 방향 X 값
        private float directionalY;  // 방향 Y 값

        //========================================================
        // virtual
        //--------------------------------------------------------

        public override InputDevices DeviceType
        {
            get { return InputDevices.XBoxPad; }
        }

        public override string Name
        {
            get { return "XBox Controller"; }
        }

        protected override void AddMissingInput()
        {
            inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
            // The map is saved back only when the profile reports that it added entries.
            if (XBoxPadProfile.AddMissingInput(ref inputDeviceControl))
            {
                GameApp.data.input.SetInputDeviceControl(DeviceType, inputDeviceControl);
            }
        }

        /// <summary>
        /// 캐릭터 입력 데이터를 갱신함
        /// </summary>
        public override void RefreshForCharacter()
        {
            // Reset runs before the data check, so missing game data leaves an empty command.
            characterCommand.Reset();
            if (GameApp.data == null)
            {
                return;
            }

            // 방향 (Left, Right)
            directionalX = GetAxis(new CommandNames[] { CommandNames.DirectionLeft, CommandNames.DirectionLeft2 });
            // Left is checked first and wins if it is past the dead zone; right is read only
            // otherwise. Example with MinAxis 0.25: left -0.3 gives -0.3 whatever right reads.
            // Left 0 with right 0.2 gives 0, because 0.2 is not above 0.25.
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
            // Up is positive and checked first; down needs a reading below -MinAxis.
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

            // Edges come through GetControlDown and GetControlUp, so axis and button bindings both
            // work.
            characterCommand.jumpDown = GetControlDown(CommandNames.Jump);
            characterCommand.jumpUp = GetControlUp(CommandNames.Jump);
            characterCommand.dash = GetControlDown(CommandNames.Dash);

            characterCommand.attackDown = GetControlDown(CommandNames.Attack);
            characterCommand.chargeUp = GetControlUp(CommandNames.Attack);
            characterCommand.skillDown = GetControlDown(CommandNames.Skill);

            characterCommand.interaction = GetControlDown(CommandNames.Interaction);
            characterCommand.talk = GetControlDown(CommandNames.Talk);

            characterCommand.activeGear = GetControlDown(CommandNames.ActiveGear);
            characterCommand.hyperCore = GetControlDown(CommandNames.ActiveCore);
            characterCommand.subWeapon = GetControlDown(CommandNames.SubWeapon);
            characterCommand.reload = GetControlDown(CommandNames.Reload);

            // A timer grows by deltaTime each held frame and returns to 0 on the first frame not
            // held, including the frame that reports chargeUp.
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
            // Same gated direction logic as the character path, applied to the UI* commands.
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

            // In priority order: press sets submit, release sets dragUp and clears the timers, and
            // hold accumulates upgradeTime. Example: 0.8 s held gives upgradeRate 0.8 and drag
            // false; past 1 s, upgradeRate stays 1 and drag is true.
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

            // Press edges only.
            uiCommand.cancel = GetControlDown(CommandNames.Cancel);
            uiCommand.pause = GetControlDown(CommandNames.Pause);
            uiCommand.information = GetControlDown(CommandNames.Information);
        }

        public override void ResetCharacterHoldValue()
        {
            characterCommand.ResetHold();
        }

        public override void ResetUIHoldValue()
        {
            uiCommand.ResetHold();
        }

        public override void Attach(string[] deviceNames)
        {
            // 연결된 컨트롤러 목록에 DualShock 이 아닌 패드가 있는지 확인
            for (int i = 0; i < deviceNames.Length; i++)
            {
                // Lower-casing and skipping empty names work as in the DualShock reader, but the
                // match test below is inverted.
                string s = deviceNames[i].ToLower();
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }
                // The first non-empty name the DualShock profile does not claim is taken. Example:
                // a DualShock name at index 0 and any other name at index 1 give JoystickID 2.
                if (DualShockProfile.ContainsDeviceName(s))
                {
                    continue;
                }
                isAttached = true;
                JoystickID = i + 1;
                return;
            }

            // When every name was empty or claimed by DualShockProfile, the pad is marked
            // detached.
            isAttached = false;
            JoystickID = 0;
        }
    }
}
