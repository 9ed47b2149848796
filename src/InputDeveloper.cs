/*
 * Provides developer-only input: cheat keys checked every frame, and routines that write joystick
 * names, held keys and buttons, and command bindings into a shared StringBuilder for an on-screen
 * text. Every method carries Conditional attributes for the editor and development builds, so
 * calls to them compile away in other builds.
 */
using System;
using System.Text;
using System.Diagnostics;
using UnityEngine;
using ObmeRix.UI;


namespace ObmeRix
{
	public class InputDeveloper : XBehaviour
	{
		private StringBuilder stringBuilder = new StringBuilder();

		public UCBaseText Text;

		[Conditional("UNITY_EDITOR")]
		[Conditional("DEVELOPMENT_BUILD")]
		public void CheatInput()
		{
			// ` shows or hides the development canvas; H, [ and ] are the keys its windows name.
			if (Input.GetKeyDown(KeyCode.BackQuote) && DevelopmentCanvas.Instance != null)
			{
				DevelopmentCanvas.Instance.Switch();
			}

			// GetKeyDown is true only on the frame the key goes down, so holding H passes 10 to
			// HealHealth once per press.
			if (Input.GetKeyDown(KeyCode.H) && CharacterManager.playerCharacter != null)
			{
				CharacterManager.playerCharacter.MyVital.HealHealth(10);
			}

			if (Input.GetKeyDown(KeyCode.LeftBracket))
			{
				GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_PREV_STAGE);
			}

			if (Input.GetKeyDown(KeyCode.RightBracket))
			{
				GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			}
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DEVELOPMENT_BUILD")]
		private void ShowJoystickNames()
		{
			string[] names = Input.GetJoystickNames();
			for (int i = 0; i < names.Length; i++)
			{
				stringBuilder.AppendLine(StringGetter.ToDisableString(names[i]));
			}

			// A device with no stored index reports 0.
			int joystickID = GameOption.GetJoystickID(GameApp.data.input.InputDevice);
			stringBuilder.Append(GameApp.data.input.InputDevice.ToLogString());
			stringBuilder.AppendLine(joystickID.ToString());
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DEVELOPMENT_BUILD")]
		private void ShowInput()
		{
			KeyCode[] keyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
			for (int i = 0; i < keyCodes.Length; i++)
			{
				if (Input.GetKey(keyCodes[i]))
				{
					stringBuilder.Append("Key: ");
					stringBuilder.AppendLine(keyCodes[i].ToString());
				}
			}

			// Polls joysticks 1 to 4 and slots 0 to 19 by name, for example i = 2 and j = 5 give
			// "joystick 2 button 5"; any non-zero axis is listed.
			for (int i = 1; i < 5; i++)
			{
				for (int j = 0; j < 20; j++)
				{
					string buttonName = string.Format("joystick {0} button {1}", i, j);
					if (Input.GetButton(buttonName))
					{
						stringBuilder.Append("Button: ");
						stringBuilder.AppendLine(buttonName);
					}

					string analogName = string.Format("joystick {0} analog {1}", i, j);
					float axisValue = Input.GetAxis(analogName);
					if (Mathf.Abs(axisValue) > 0.0f)
					{
						stringBuilder.Append("Axis: ");
						stringBuilder.Append(analogName);
						stringBuilder.Append(" : ");
						stringBuilder.AppendLine(axisValue.ToBoolString());
					}
				}
			}
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DEVELOPMENT_BUILD")]
		private void ShowCommand()
		{
			var pairs = GameApp.data.input.GetInputDeviceControl();
			CommandNames[] names = (CommandNames[])Enum.GetValues(typeof(CommandNames));
			for (int i = 0; i < names.Length; i++)
			{
				if (pairs.ContainsKey(names[i]))
				{
					// Only non-negative button IDs are listed, and an analog binding is listed
					// only while its axis value is non-zero.
					if (pairs[names[i]].ButtonID >= 0)
					{
						stringBuilder.Append(names[i].ToLogString());
						stringBuilder.Append(", Button: ");
						stringBuilder.AppendLine(pairs[names[i]].ButtonID.ToString());
					}

					if (Mathf.Abs(pairs[names[i]].AxisValue) > 0)
					{
						stringBuilder.Append(names[i].ToLogString());
						stringBuilder.Append(", Analog: ");
						stringBuilder.Append(pairs[names[i]].AnalogID.ToString());
						stringBuilder.AppendLine(pairs[names[i]].AxisValue.ToBoolString());
					}
				}
			}
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DEVELOPMENT_BUILD")]
		private void Update()
		{
			// This call is removed at compile time unless UNITY_EDITOR or DEVELOPMENT_BUILD is
			// defined.
			CheatInput();

			// Runs only while a Text is assigned and active in the hierarchy; the builder is
			// cleared before its contents are written to Text.
			if (null != Text && Text.ActiveInHierarchy)
			{
				stringBuilder.Clear();
				Text.SetText(stringBuilder.ToString());
			}
		}
	}
}
