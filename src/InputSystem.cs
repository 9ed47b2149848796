/*
 * Polls every input device on behalf of InputManager. On init it gathers its child device sources,
 * registers itself and caches key codes and analog axis name templates. A coroutine rereads
 * joystick names every five real seconds and reattaches devices, recording their joystick IDs in
 * GameOption. After start, each frame either captures a new binding while controls are being
 * remapped, or polls devices for character and UI commands unless those inputs are locked. The
 * device holding the current input device's joystick ID is polled first; the first device whose
 * command changed becomes the current device, and its command goes to InputManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
	public class InputSystem : XBehaviour
	{
		#region Constants
		/// <summary>
		/// Real seconds that UI polling stays blocked after a directional change.
		/// </summary>
		private const float kDirectionalBlockTime = 0.2f;
		private const float kDetectDevicesIntervalTime = 5.0f;
		#endregion

		public InputDeviceSource[]	Devices;
		public InputKeyboard		Keyboard;
		public InputXBoxPad			XBoxPad;
		public InputDualShock		DualShock;

		/// <summary>
		/// Refilled in place on each detection pass; AttachedJoystickNames hands out a copy.
		/// </summary>
		private List<string>		joystickNameList = new List<string>();
		/// <summary>
		/// While true, Update skips UI polling; only ProcessReleaseBlock sets and clears it.
		/// </summary>
		private bool				uiInputBlock;
		/// <summary>
		/// Every KeyCode value, scanned in enum order by GetInputKey.
		/// </summary>
		private KeyCode[]			keyCodes;
		/// <summary>
		/// Entry i becomes the axis name for analog i once the joystick ID fills {0}.
		/// </summary>
		private string[]			joystickAnalogNames;
		private string[]			joystickNames;

		#region System
		protected override void OnInit()
		{
			base.OnInit();

			Devices		= GetComponentsInChildren<InputDeviceSource>();
			Keyboard	= GetComponentInChildren<InputKeyboard>();
			XBoxPad		= GetComponentInChildren<InputXBoxPad>();
			DualShock	= GetComponentInChildren<InputDualShock>();

			// Registration happens in OnInit so InputManager has this system before any OnStart.
			InputManager.InputSystem = this;

			SetupKeyCodes();
			SetupAxisNames();
		}

		protected override void OnStart()
		{
			base.OnStart();

			GameApp.data.input.InitializeInputDevice();

			// The first detection runs at once, then repeats at each interval.
			StartCoroutine(ProcessDetectJoystick());
		}
		#endregion

		#region Input
		private void SetupKeyCodes()
		{
			keyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
		}

		private void SetupAxisNames()
		{
			// Input.GetAxis needs each formatted name, for example "joystick 2 analog 5", defined
			// as an axis in the project's input settings.
			joystickAnalogNames = new string[]
			{
				"joystick {0} analog 0",
				"joystick {0} analog 1",
				"joystick {0} analog 2",
				"joystick {0} analog 3",
				"joystick {0} analog 4",
				"joystick {0} analog 5",
				"joystick {0} analog 6",
				"joystick {0} analog 7",
				"joystick {0} analog 8",
				"joystick {0} analog 9",
				"joystick {0} analog 10",
				"joystick {0} analog 11",
				"joystick {0} analog 12",
				"joystick {0} analog 13",
				"joystick {0} analog 14",
				"joystick {0} analog 15",
				"joystick {0} analog 16",
				"joystick {0} analog 17",
				"joystick {0} analog 18",
				"joystick {0} analog 19"
			};
		}

		public string[] AttachedJoystickNames => joystickNameList.ToArray();

		private void DetectAttachedJoystickName()
		{
			joystickNameList.Clear();

			joystickNames = Input.GetJoystickNames();
			for(int i = 0; i < joystickNames.Length; i++)
			{
				joystickNameList.Add(joystickNames[i]);
				Debug.LogFormat("JoystickName - {0}", joystickNames[i]);
			}
			joystickNames = null;
		}

		private void DetectAttachedJoystickDevices()
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				// Every device receives the full name list and decides for itself whether it is
				// attached.
				Devices[i].Attach(joystickNameList.ToArray());

				if(Devices[i].IsAttached)
				{
					Devices[i].Setup();
					// Only joystick devices get a joystick ID recorded, keyed by their device
					// type.
					if(!Devices[i].IsNotJoystick)
					{
						GameOption.SetJoystickID(Devices[i].DeviceType, Devices[i].JoystickID);
					}
				}
			}
		}

		private IEnumerator ProcessDetectJoystick()
		{
			// A realtime wait, so detection keeps running while timeScale is zero.
			var wait1 = new WaitForSecondsRealtime(kDetectDevicesIntervalTime);
			while(true)
			{
				DetectAttachedJoystickName();
				DetectAttachedJoystickDevices();
				yield return wait1;
			}
		}

		private void Update()
		{
			// Skips frames before OnStart has run.
			if(!isStarted)
			{
				return;
			}

			if(GameOption.IsChangigInputControl)
			{
				RefreshDevicesForChange();
			}
			else
			{
				if(!GameOption.IsLockCharacterInput)
				{
					RefreshDevicesForCharacter();
				}

				if(!(GameOption.IsLockUIInput || uiInputBlock))
				{
					RefreshDevicesForUI();
				}
			}
		}

		private void RefreshDevicesForChange()
		{
			int joystickID = GameOption.GetJoystickID(GameApp.data.input.InputDevice);
			// A joystick ID of 0 or below means the current device is not a joystick, so only
			// keyboard keys are captured.
			bool isJoystick = joystickID > 0;
			KeyCode inputKeyCode = GetInputKey();

			if(isJoystick)
			{
				if(inputKeyCode != KeyCode.None)
				{
					int inputID = GetInputButtonID(inputKeyCode);
					if(inputID >= 0)
					{
						InputManager.ChangeButton(joystickID, inputID);
					}
				}
				else
				{
					int analogID;
					int axisRaw;
					GetAnalogID(joystickAnalogNames, joystickID, out analogID, out axisRaw);
					// axisRaw is -1, 0 or 1. Only a real push is bound, and the UI block stops
					// that same push from also moving the selection.
					if(Mathf.Abs(axisRaw) > 0)
					{
						InputManager.ChangeAnalog(joystickID, analogID, axisRaw);
						
						StartBlockUIInputDirectional();
					}
				}
			}
			else
			{
				if(inputKeyCode != KeyCode.None)
				{
					InputManager.ChangeKey(inputKeyCode);
				}
			}
		}

		private KeyCode GetInputKey()
		{
			if(Input.anyKeyDown)
			{
				// The first key down in enum order wins when several are pressed together.
				for(int i = 0; i < keyCodes.Length; i++)
				{
					if(Input.GetKeyDown(keyCodes[i]))
					{
						return keyCodes[i];
					}
				}
			}
			return KeyCode.None;
		}

		/// <summary>
		/// Turns a joystick button KeyCode into its button number by taking the enum value modulo
		/// the base of its block; for example, a value of 352 named Joystick1 gives 352 % 350 = 2.
		/// Non-joystick keys give -1.
		/// </summary>
		private int GetInputButtonID(KeyCode keyCode)
		{
			string keyCodeString = keyCode.ToString();
			if(keyCodeString.Contains("Joystick2"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 370;
			}
			else if(keyCodeString.Contains("Joystick1"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 350;
			}
			else if(keyCodeString.Contains("Joystick"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 330;
			}
			return -1;
		}

		private void GetAnalogID(string[] joystickAxisNames, int joystickID, out int analogID, out int axisRaw)
		{
			// Axis readings below 0.3 in magnitude count as rest.
			float threshold = 0.3f;
			var input = GameApp.data.input;
			for(int i = 0; i < joystickAxisNames.Length; i++)
			{
				if(input.InputDevice == InputDevices.DualShock)
				{
					// Analogs 3 and 4 are never bound for the DualShock.
					if(i == 3 || i == 4)
						continue;
				}

				if(!string.IsNullOrEmpty(joystickAxisNames[i]))
				{
					float axis = Input.GetAxis(string.Format(joystickAxisNames[i], joystickID));
					if(Mathf.Abs(axis) < threshold)
					{
						continue;
					}

					analogID = i;
					// Rounds the reading, so 0.8 gives 1 and -0.6 gives -1; a reading from 0.3 up
					// to 0.5 rounds to 0, which the caller ignores.
					axisRaw = Mathf.RoundToInt(axis);
					return;
				}
			}

			analogID = -1;
			axisRaw = 0;
		}

		private void RefreshDevicesForCharacter()
		{
			int joystickID = GameOption.GetJoystickID(GameApp.data.input.InputDevice);
			
			// The current device is checked first, so it wins when several devices change in one
			// frame.
			if(RefreshActivatedDeviceForCharacter(joystickID))
			{
				return;
			}

			if(RefreshDeactivatedDeviceForCharacter(joystickID))
			{
				return;
			}
		}

		private bool RefreshActivatedDeviceForCharacter(int joystickID)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].IsAttached &&
					Devices[i].JoystickID == joystickID)
				{
					Devices[i].RefreshForCharacter();
					if(Devices[i].IsCharacterCommandChanged)
					{
						GameApp.data.input.SetInputDevice(Devices[i].DeviceType);
						// Clears held state on every other device so a switch leaves no button
						// stuck down.
						ResetCharacterHoldValue(Devices[i].DeviceType);

						InputManager.SetCharacterCommand(Devices[i].CharacterCommand);
						return true;
					}
				}
			}
			return false;
		}

		private bool RefreshDeactivatedDeviceForCharacter(int joystickID)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].IsAttached &&
					Devices[i].JoystickID != joystickID)
				{
					Devices[i].RefreshForCharacter();
					if(Devices[i].IsCharacterCommandChanged)
					{
						GameApp.data.input.SetInputDevice(Devices[i].DeviceType);
						ResetCharacterHoldValue(Devices[i].DeviceType);

						InputManager.SetCharacterCommand(Devices[i].CharacterCommand);
						return true;
					}
				}
			}
			return false;
		}

		public void ResetCharacterHoldValue()
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				Devices[i].ResetCharacterHoldValue();
			}
		}

		public void ResetCharacterHoldValue(InputDevices exceptedDevice)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].DeviceType != exceptedDevice)
				{
					Devices[i].ResetCharacterHoldValue();
				}
			}
		}

		private void RefreshDevicesForUI()
		{
			int joystickID = GameOption.GetJoystickID(GameApp.data.input.InputDevice);

			if(RefreshActivatedDeviceForUI(joystickID))
			{
				return;
			}

			if(RefreshDeactivatedDeviceForUI(joystickID))
			{
				return;
			}
		}

		private bool RefreshActivatedDeviceForUI(int joystickID)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].IsAttached &&
					Devices[i].JoystickID == joystickID)
				{
					Devices[i].RefreshForUI();
					if(Devices[i].IsUICommandChanged)
					{
						GameApp.data.input.SetInputDevice(Devices[i].DeviceType);
						ResetUIHoldValue(Devices[i].DeviceType);

						InputManager.SetUICommand(Devices[i].UICommand);

						// Directional changes start the brief UI block so one push does not repeat
						// as several moves.
						if(Devices[i].IsUICommandDirectionalChanged)
						{
							StartBlockUIInputDirectional();
						}
						return true;
					}
				}
			}
			return false;
		}

		private bool RefreshDeactivatedDeviceForUI(int joystickID)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].IsAttached &&
					Devices[i].JoystickID != joystickID)
				{
					Devices[i].RefreshForUI();
					if(Devices[i].IsUICommandChanged)
					{
						GameApp.data.input.SetInputDevice(Devices[i].DeviceType);
						ResetUIHoldValue(Devices[i].DeviceType);

						InputManager.SetUICommand(Devices[i].UICommand);

						if(Devices[i].IsUICommandDirectionalChanged)
						{
							StartBlockUIInputDirectional();
						}
						return true;
					}
				}
			}
			return false;
		}

		public void ResetUIHoldValue()
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				Devices[i].ResetUIHoldValue();
			}
		}

		public void ResetUIHoldValue(InputDevices exceptedDevice)
		{
			for(int i = 0; i < Devices.Length; i++)
			{
				if(Devices[i].DeviceType != exceptedDevice)
				{
					Devices[i].ResetUIHoldValue();
				}
			}
		}
		#endregion

		#region UI
		protected void StartBlockUIInputDirectional()
		{
			if(ActiveInHierarchy)
			{
				// Each call starts its own timer coroutine, and every timer clears the block when
				// it ends.
				StartCoroutine(ProcessReleaseBlock(kDirectionalBlockTime));
			}
		}

		protected IEnumerator ProcessReleaseBlock(float blockDuration)
		{
			uiInputBlock = true;
			yield return new WaitForSecondsRealtime(blockDuration);
			uiInputBlock = false;
		}
		#endregion
	}
}
