/*
 * Shows the key, button or stick bound to one command for the active input device. It reloads on
 * start, on enable and on device or keybind events. It first tries a custom sprite for the device,
 * then resolves the binding from game data into a sprite name and picks the mouse, analog-arrow or
 * device texture. DownJump and Charge are shown with the Jump and Attack bindings.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIInputIcon
	/// </summary>
	public class UIInputIcon : UCBaseImage
	{
		private const string UI_INPUT_ICON_FORMAT = "ui_input_icon_{0}";

		public CommandNames CommandName;
		public string CommandNameString;
		public Sprite[] CustomSprites;

		private Dictionary<CommandNames, XInputButton> inputDeviceControl;

		protected override void OnStart()
		{
			base.OnStart();
			LoadIcon();
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();
			LoadIcon();
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent.Register(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
			GlobalEvent.Register(GlobalEventType.INPUT_KEYBINDS_INITIALIZED, OnInputKeybindsInitialized);
			GlobalEvent<CommandNames>.Register(GlobalEventType.INPUT_KEYBINDS_CHANGED, OnInputKeybindsChanged);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent.Unregister(GlobalEventType.INPUT_DEVICE_CHANGED, OnInputDeviceChanged);
			GlobalEvent.Unregister(GlobalEventType.INPUT_KEYBINDS_INITIALIZED, OnInputKeybindsInitialized);
			GlobalEvent<CommandNames>.Unregister(GlobalEventType.INPUT_KEYBINDS_CHANGED, OnInputKeybindsChanged);
		}

		private void OnInputDeviceChanged()
		{
			LoadIcon();
		}

		private void OnInputKeybindsInitialized()
		{
			LoadIcon();
		}

		private void OnInputKeybindsChanged(CommandNames commandName)
		{
			// Only a change to this icon's own command reloads it, except that a Jump rebind also
			// reloads a DownJump icon, which displays the Jump binding.
			if (CommandName != commandName)
			{
				if (commandName == CommandNames.Jump)
				{
					if (CommandName != CommandNames.DownJump)
					{
						return;
					}
				}
				else
				{
					return;
				}
			}

			LoadIcon();
		}

		public void LoadIcon()
		{
			if (gameObject == null)
			{
				return;
			}
			// Loading is skipped while the object is inactive in the hierarchy; OnEnabled reloads
			// the icon once it is shown.
			if (!ActiveInHierarchy)
			{
				return;
			}

			// 입력 키 아이콘은 데이터가 로딩된 상태에서만 가능
			if (GameApp.data == null)
			{
				return;
			}

			if (LoadCustomInputIcon(GameApp.data.input.InputDevice))
			{
				return;
			}

			LoadInputIcon(GameApp.data.input.InputDevice);
		}

		public bool LoadCustomInputIcon(InputDevices inputDevice)
		{
			if (CustomSprites != null)
			{
				// The device enum's integer value indexes CustomSprites. For example, a device
				// value of 1 needs at least two entries with slot 1 set; a missing or null slot
				// falls through to the bound-key icon.
				int deviceNumeric = BitConvert.Enum32ToInt(inputDevice);
				if ((CustomSprites.Length > deviceNumeric) && (CustomSprites[deviceNumeric] != null))
				{
					SetSprite(CustomSprites[deviceNumeric]);
					SetNativeSize();
					return true;
				}
			}

			return false;
		}

		public void LoadInputIcon(InputDevices inputDevice)
		{
			if (GameApp.data == null)
			{
				return;
			}

			// Cached here because GetButtonName and GetAnalogName read it, so they must run after
			// this assignment.
			inputDeviceControl = GameApp.data.input.GetInputDeviceControl(inputDevice);
			CommandNames commandName = CommandName;

			// DownJump and Charge look up the Jump and Attack bindings.
			if (commandName == CommandNames.DownJump)
			{
				commandName = CommandNames.Jump;
			}

			if (commandName == CommandNames.Charge)
			{
				commandName = CommandNames.Attack;
			}

			string textureName = GameOption.GetInputTextureName(inputDevice);
			string buttonName = GetButtonName(commandName, inputDevice);
			string analogName = GetAnalogName(commandName, inputDevice);

			// Order matters: a mouse name wins, then a stick axis, then any other analog axis, and
			// otherwise the button name goes to the device texture. Keyboard bindings give only a
			// button name; pad bindings give a button name or an analog name depending on
			// AxisValue.
			if (CheckMouse(buttonName))
			{
				SetMouseIcon(buttonName); // 마우스
				return;
			}

			if (CheckAnalogStick(analogName))
			{
				SetAnalogStickIcon(analogName); // 조이스틱 이벤트
				return;
			}

			if (CheckAnalog(analogName))
			{
				SetInputIcon(textureName, analogName); // 아날로그 버튼
				return;
			}
			else
			{
				// GetButtonName returns null for a command with no binding and for a pad axis
				// binding.
				string converted = ConvertSpriteName(buttonName);
				SetInputIcon(textureName, converted); // 토글 버튼
			}
		}

		private bool CheckMouse(string spriteName)
		{
			if (!string.IsNullOrEmpty(spriteName) && spriteName.Contains("Mouse"))
			{
				return true;
			}

			return false;
		}

		private bool CheckAnalogStick(string axisName)
		{
			if (!string.IsNullOrEmpty(axisName) && axisName.Contains("Stick"))
			{
				return true;
			}

			return false;
		}

		private bool CheckAnalog(string axisName)
		{
			if (!string.IsNullOrEmpty(axisName))
			{
				if (axisName.Contains("Analog"))
				{
					return true;
				}

				if (axisName.Contains("Trigger"))
				{
					return true;
				}

				if (axisName.Contains("DPad"))
				{
					return true;
				}
			}

			return false;
		}

		private string ConvertSpriteName(string buttonName)
		{
			if (!string.IsNullOrEmpty(buttonName))
			{
				// Keypad key names map to the Alpha sprites, so Keypad5 becomes Alpha5, and any
				// name containing Shift uses the single Shift sprite.
				if (buttonName.Contains("Keypad"))
				{
					return buttonName.Replace("Keypad", "Alpha");
				}

				if (buttonName.Contains("Shift"))
				{
					return "Shift";
				}
			}

			return buttonName;
		}

		private string GetButtonName(CommandNames convertedCommandName, InputDevices inputDevice)
		{
			if (!inputDeviceControl.ContainsKey(convertedCommandName))
			{
				return null;
			}

			XInputButton control = inputDeviceControl[convertedCommandName];
			switch (inputDevice)
			{
				case InputDevices.KeyBoard:
					// Keyboard bindings store the key as an integer, which is converted back to a
					// Unity KeyCode name such as Space.
					return control.Key.IntToEnum32<KeyCode>().ToString();

				case InputDevices.XBoxPad:
					// A zero AxisValue marks a plain button. A nonzero value is an axis, which
					// GetAnalogName handles, so this case returns null.
					if (control.AxisValue == 0)
					{
						return string.Format("Button {0}", control.ButtonID);
					}
					break;

				case InputDevices.DualShock:
					if (control.AxisValue == 0)
					{
						return string.Format("Button {0}", control.ButtonID);
					}
					break;

				default:
					break;
			}
			return null;
		}

		private string GetAnalogName(CommandNames convertedCommandName, InputDevices inputDevice)
		{
			if (inputDeviceControl.ContainsKey(convertedCommandName))
			{
				XInputButton control = inputDeviceControl[convertedCommandName];

				switch (inputDevice)
				{
					case InputDevices.XBoxPad:
						if (control.AxisValue != 0)
						{
							// The profile turns the analog ID and axis direction into a name,
							// which the Check methods test for Stick, Analog, Trigger or DPad.
							return XBoxPadProfile.GetAnalogName(control.AnalogID, control.AxisValue);
						}
						break;

					case InputDevices.DualShock:
						if (control.AxisValue != 0)
						{
							return DualShockProfile.GetAnalogName(control.AnalogID, control.AxisValue);
						}
						break;

					default:
						break;
				}
			}
			return null;
		}

		private void SetMouseIcon(string spriteName)
		{
			// Mouse and stick icons come from fixed textures and hide the image when the sprite is
			// missing; only SetInputIcon also logs an error.
			Sprite sprite = ResourceManager.LoadSpriteInTexture(PathManager.FindImagePath("ui_mouse_input_button"), spriteName);
			if (sprite != null)
			{
				SetSprite(sprite);
				SetNativeSize();
				SetEnabled(true);
			}
			else
			{
				SetEnabled(false);
			}
		}

		private void SetAnalogStickIcon(string spriteName)
		{
			Sprite sprite = ResourceManager.LoadSpriteInTexture(PathManager.FindImagePath("ui_analog_arrow_input_button"), spriteName);
			if (sprite != null)
			{
				SetSprite(sprite);
				SetNativeSize();
				SetEnabled(true);
			}
			else
			{
				SetEnabled(false);
			}
		}

		private void SetInputIcon(string textureName, string spriteName)
		{
			Sprite sprite = ResourceManager.LoadSpriteInTexture(PathManager.FindImagePath(textureName), spriteName);

			if (sprite != null)
			{
				SetSprite(sprite);
				SetNativeSize();
				SetEnabled(true);
			}
			else
			{
				Log.Error("{0}, {1}, {2}", textureName.ToSelectString(), spriteName.ToSelectString(), this.GetHierarchyPath());
				SetEnabled(false);
			}
		}
	}
}
