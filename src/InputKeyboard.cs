/*
 * Reads the keyboard into character and UI commands using digital keys only. Directions become -1,
 * 0 or 1, and actions become flags from key press and release edges. AddMissingInput loads the
 * keyboard binding map, lets KeyboardProfile add absent commands and saves the map only when
 * something was added. Attach always marks the keyboard present. Unlike the pad readers, it also
 * reports skillUp and parrying, can treat Up as Jump, and accepts second Submit and Cancel
 * bindings in the UI.
 */
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix
{
    public class InputKeyboard : InputDeviceSource
    {
        //========================================================
        // virtual
        //--------------------------------------------------------

        protected override void AddMissingInput()
        {
            inputDeviceControl = GameApp.data.input.GetInputDeviceControl(DeviceType);
            // The map is written back only when the profile reports additions.
            if (KeyboardProfile.AddMissingInput(ref inputDeviceControl))
            {
                GameApp.data.input.SetInputDeviceControl(DeviceType, inputDeviceControl);
            }
        }

        /// <summary>
        /// 캐릭터 입력 데이터를 갱신함
        /// </summary>
        public override void RefreshForCharacter()
        {
            // Cleared before the data check, so missing game data yields an empty command.
            characterCommand.Reset();

            if (GameApp.data == null)
            {
                return;
            }

            // 방향 (Up, Down)
            if (GetKey(CommandNames.DirectionUp))
            {
                characterCommand.directionalY = 1.0f;
            }
            else if (GetKey(CommandNames.DirectionDown))
            {
                characterCommand.directionalY = -1.0f;
            }
            else
            {
                characterCommand.directionalY = 0.0f;
            }

            // 방향 (Right, Left)
            if (GetKey(CommandNames.DirectionRight))
            {
                characterCommand.directionalX = 1.0f;
            }
            else if (GetKey(CommandNames.DirectionLeft))
            {
                characterCommand.directionalX = -1.0f;
            }
            else
            {
                characterCommand.directionalX = 0.0f;
            }

            // With this setting on, pressing or releasing Up also raises jumpDown or jumpUp. These
            // flags are only ever set to true, so they combine with the Jump key below rather than
            // override it.
            if (GameApp.data.input.UseJumpOnDirectionUp)
            {
                if (GetKeyDown(CommandNames.DirectionUp))
                {
                    characterCommand.jumpDown = true;
                }
                if (GetKeyUp(CommandNames.DirectionUp))
                {
                    characterCommand.jumpUp = true;
                }
            }

            if (GetKeyDown(CommandNames.Jump))
            {
                characterCommand.jumpDown = true;
            }
            if (GetKeyUp(CommandNames.Jump))
            {
                characterCommand.jumpUp = true;
            }

            if (GetKeyDown(CommandNames.Dash))
            {
                characterCommand.dash = true;
            }
            if (GetKeyDown(CommandNames.SubWeapon))
            {
                characterCommand.subWeapon = true;
            }

            if (GetKeyDown(CommandNames.Skill))
            {
                characterCommand.skillDown = true;
            }
            // Only the keyboard path reports skillUp.
            if (GetKeyUp(CommandNames.Skill))
            {
                characterCommand.skillUp = true;
            }
            if (GetKeyDown(CommandNames.Attack))
            {
                characterCommand.attackDown = true;
            }
            // Releasing Attack reports chargeUp.
            if (GetKeyUp(CommandNames.Attack))
            {
                characterCommand.chargeUp = true;
            }
            if (GetKeyDown(CommandNames.Interaction))
            {
                characterCommand.interaction = true;
            }
            if (GetKeyDown(CommandNames.Talk))
            {
                characterCommand.talk = true;
            }

            // Of the device classes here, only this one sets parrying.
            if (GetKeyDown(CommandNames.Parrying))
            {
                characterCommand.parrying = true;
            }

            if (GetKeyDown(CommandNames.Reload))
            {
                characterCommand.reload = true;
            }
            if (GetKeyDown(CommandNames.ActiveGear))
            {
                characterCommand.activeGear = true;
            }
            if (GetKeyDown(CommandNames.ActiveCore))
            {
                characterCommand.hyperCore = true;
            }

            // These are the same hold timers as on the pads, but driven by GetKey. On the release
            // frame chargeUp is true and chargeHold is already back to 0.
            if (GetKey(CommandNames.Attack))
            {
                chargeHold += Time.deltaTime;
            }
            else
            {
                chargeHold = 0f;
            }
            if (GetKey(CommandNames.Skill))
            {
                skillHold += Time.deltaTime;
            }
            else
            {
                skillHold = 0f;
            }

            characterCommand.chargeHold = chargeHold;
            characterCommand.skillHold = skillHold;
        }

        /// <summary>
        /// UI 입력 데이터를 갱신함
        /// </summary>
        public override void RefreshForUI()
        {
            // Every field below is set only while its key is active, so anything untouched stays
            // at its reset value.
            uiCommand.Reset();

            // 방향 (Up, Down)
            if (GetKey(CommandNames.UIDirectionUp))
            {
                uiCommand.directionalY = 1.0f;
            }
            else if (GetKey(CommandNames.UIDirectionDown))
            {
                uiCommand.directionalY = -1.0f;
            }
            else
            {
                uiCommand.directionalY = 0.0f;
            }

            // 방향 (Right, Left)
            if (GetKey(CommandNames.UIDirectionRight))
            {
                uiCommand.directionalX = 1.0f;
            }
            else if (GetKey(CommandNames.UIDirectionLeft))
            {
                uiCommand.directionalX = -1.0f;
            }
            else
            {
                uiCommand.directionalX = 0.0f;
            }

            // Press, hold and release are tested in that order, so the release branch runs only on
            // frames where GetKey is false. While held, upgradeTime gains deltaTime, upgradeRate
            // is that time over one second clamped to 0..1, and drag turns true past one second.
            // Example: 0.3 s held gives rate 0.3 and no drag.
            if (GetKeyDown(CommandNames.Submit))
            {
                uiCommand.submit = true;
            }
            else if (GetKey(CommandNames.Submit))
            {
                uiCommand.upgradeTime += Time.deltaTime;
                uiCommand.upgradeRate = Mathf.Clamp01(uiCommand.upgradeTime / 1f);
                uiCommand.drag = uiCommand.upgradeTime > 1f;
            }
            else if (GetKeyUp(CommandNames.Submit))
            {
                uiCommand.upgradeTime = 0;
                uiCommand.upgradeRate = 0;
                uiCommand.dragUp = true;
            }

            // Submit2 runs the same logic independently, so either binding can submit. If both are
            // held in the same frame, upgradeTime gains deltaTime twice.
            if (GetKeyDown(CommandNames.Submit2))
            {
                uiCommand.submit = true;
            }
            else if (GetKey(CommandNames.Submit2))
            {
                uiCommand.upgradeTime += Time.deltaTime;
                uiCommand.upgradeRate = Mathf.Clamp01(uiCommand.upgradeTime / 1f);
                uiCommand.drag = uiCommand.upgradeTime > 1f;
            }
            else if (GetKeyUp(CommandNames.Submit2))
            {
                uiCommand.upgradeTime = 0;
                uiCommand.upgradeRate = 0;
                uiCommand.dragUp = true;
            }

            // Cancel and Cancel2 both set the same cancel flag.
            if (GetKeyDown(CommandNames.Cancel))
            {
                uiCommand.cancel = true;
            }
            if (GetKeyDown(CommandNames.Cancel2))
            {
                uiCommand.cancel = true;
            }
            if (GetKeyDown(CommandNames.Pause))
            {
                uiCommand.pause = true;
            }
            if (GetKeyDown(CommandNames.Information))
            {
                uiCommand.information = true;
            }
        }

        public override InputDevices DeviceType
        {
            get { return InputDevices.KeyBoard; }
        }

        public override string Name
        {
            get { return "Keyboard & Mouse"; }
        }

        public override bool IsNotJoystick
        {
            get { return true; }
        }

        /// <summary>
        /// The device names are not used. The keyboard counts as present once Attach is called, and
        /// JoystickID is left unchanged.
        /// </summary>
        public override void Attach(string[] deviceNames)
        {
            if (!isAttached)
            {
                isAttached = true;
            }
        }

        public override void ResetCharacterHoldValue()
        {
            characterCommand.ResetHold();
        }

        public override void ResetUIHoldValue()
        {
            uiCommand.ResetHold();
        }
    }
}
