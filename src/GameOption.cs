/*
 * Holds process-wide input locks, key-rebinding state, joystick indices, debug switches and
 * display settings as static fields. Character input uses a counter: each LockCharacterInput needs
 * a matching UnlockCharacterInput, and only the first lock resets the player's in-progress
 * command. Initialize loads display values from PlayerPrefs with defaults and applies them to
 * Screen and QualitySettings. Each display setter applies and persists only a changed value, and
 * ResetDisplayValues restores defaults and deletes the stored keys without applying them.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix
{
	public class GameOption
	{
		public static bool IsLockCharacterInput
		{
			get { return 0 < blockPlayerCharacterInput; }
		}

		public static bool IsLockUIInput
		{
			get { return blockUIInput; }
		}

		public static bool IsChangigInputControl
		{
			// True only while rebinding is on and a command other than None was given;
			// SetChangingCommandInput(true) with the default argument leaves this false.
			get { return isChangingCommandInput && !(CommandNames.None == ChangingCommandInput); }
		}

		public static bool IsWaitingInputForTimeStoper
		{
			get { return isWaitingInputForTimeStoper; }
		}

		/// <summary>
		/// 키 설정 변경중인 경우 유효
		/// </summary>
		public static CommandNames ChangingCommandInput
		{
			get { return changingCommandInput; }
		}

		// Texture 이름
		public const string kInputKeyboardTextureName = "ui_keyboard_input_keys";
		public const string kInputXBoxPadTextureName = "ui_xbox_input_button";
		public const string kInputPS4PadTextureName = "ui_ps4_input_button";
		public const string kInputAnalogArrowTextureName = "ui_analog_arrow_input_button";
		public const string kInputMouseTextureName = "ui_mouse_input_button";

		public const string kUIWeaponPassiveTextureNameFormat = "weapon_passive_icon_{0}";
		public const string kUIWeaponEnhanceTextureNameFormat = "weapon_enhance_icon_{0}";

		/// <summary>
		/// PlayerCharacter의 입력을 막는다.
		/// </summary>
		static int blockPlayerCharacterInput;


		/// <summary>
		/// UI InputField의 입력을 막는다
		/// </summary>
		static bool blockUIInput;

		/// <summary>
		/// TimeStoper 입력 대기 중인지 여부.
		/// </summary>
		static bool isWaitingInputForTimeStoper;

		/// <summary>
		/// 키 설정 변경중인지 여부.
		/// </summary>
		static bool isChangingCommandInput;

		/// <summary>
		/// 입력 장치별 조이스틱 인덱스
		/// </summary>
		static Dictionary<InputDevices, int> joystickIDs = new Dictionary<InputDevices, int>();

		/// <summary>
		/// 키 설정 변경중인 Command
		/// </summary>
		static CommandNames changingCommandInput;

		/// <summary>
		/// 무한대의 마나 보유?
		/// </summary>
		public static bool UseManaInfinity;

		/// <summary>
		/// 무적 상태로 피격 테스트?
		/// </summary>
		public static bool UsePlayerInvulnerability;

		/// <summary>
		/// 쿨타임 무시?
		/// </summary>
		public static bool IsIgnoreCooldownTime;

		/// <summary>
		/// 항상 대미지 2배?
		/// </summary>
		public static bool UseDamageInfinity;

		/// <summary>
		/// 몬스터 체력 수치 표시
		/// </summary>
		public static bool ShowMonsterHealthValue;

		/// <summary>
		/// Current display settings; Initialize fills them from PlayerPrefs, and the setters below
		/// update them together with the stored keys.
		/// </summary>
		public static bool IsFullScreen;
		public static bool IsBorderless;
		public static bool IsVSync;
		public static int ScreenWidth;
		public static int ScreenHeight;


		/// <summary>
		/// Options
		/// </summary>
		public static void Initialize()
        {
			// 디스플레이
			InitializeDisplay();
        }

		/// <summary>
		/// Restores defaults (full screen, framed, VSync on, current Screen size) and deletes each
		/// stored key, so the next Initialize also falls back to defaults; nothing is applied to
		/// the screen or QualitySettings here.
		/// </summary>
		public static void ResetDisplayValues()
        {
			IsFullScreen = true;
			IsBorderless = false;
			IsVSync = true;
			ScreenWidth = Screen.width;
			ScreenHeight = Screen.height;

			if (PlayerPrefs.HasKey("IsFullScreen"))
			{
				PlayerPrefs.DeleteKey("IsFullScreen");
			}

			if (PlayerPrefs.HasKey("IsBorderless"))
			{
				PlayerPrefs.DeleteKey("IsBorderless");
			}

			if (PlayerPrefs.HasKey("IsVSync"))
			{
				PlayerPrefs.DeleteKey("IsVSync");
			}

			if (PlayerPrefs.HasKey("ScreenWidth"))
			{
				PlayerPrefs.DeleteKey("ScreenWidth");
			}

			if (PlayerPrefs.HasKey("ScreenHeight"))
			{
				PlayerPrefs.DeleteKey("ScreenHeight");
			}
		}

		/// <summary>
		/// Stored booleans are read as 1 == value, so any stored int other than 1 reads as false; a
		/// missing key falls back to full screen, framed, and the current Screen size.
		/// </summary>
		private static void InitializeDisplay()
		{
			// Full Screen
			if (PlayerPrefs.HasKey("IsFullScreen"))
			{
				IsFullScreen = (1 == PlayerPrefs.GetInt("IsFullScreen"));
			}
			else
			{
				IsFullScreen = true;
			}

			// Borderless
			if (PlayerPrefs.HasKey("IsBorderless"))
			{
				IsBorderless = (1 == PlayerPrefs.GetInt("IsBorderless"));
			}
			else
			{
				IsBorderless = false;
			}

			// VSync
			IsVSync = true;

			// ScreenWidth
			if (PlayerPrefs.HasKey("ScreenWidth"))
			{
				ScreenWidth = PlayerPrefs.GetInt("ScreenWidth");
			}
			else
			{
				ScreenWidth = Screen.width;
			}

			// ScreenHeight
			if (PlayerPrefs.HasKey("ScreenHeight"))
			{
				ScreenHeight = PlayerPrefs.GetInt("ScreenHeight");
			}
			else
			{
				ScreenHeight = Screen.height;
			}

			// IsVSync is true at this point because the stored IsVSync key is not read above, so
			// vSyncCount starts at 1.
			QualitySettings.vSyncCount = (IsVSync) ? 1 : 0;
			Application.targetFrameRate = 60;
			// Applies the loaded size and full-screen flag; borderless mode is applied by
			// UpdateBorderless, not here.
			Screen.SetResolution(ScreenWidth, ScreenHeight, IsFullScreen);
		}

		public static void SetScreenSize(int width, int height)
		{
			// Only a changed width or height triggers SetResolution and writes both stored values,
			// so passing the current size does nothing.
			bool isChanged = false;

			if (ScreenWidth != width)
			{
				ScreenWidth = width;
				isChanged = true;
			}

			if (ScreenHeight != height)
			{
				ScreenHeight = height;
				isChanged = true;
			}

			if (isChanged)
			{
				Screen.SetResolution(ScreenWidth, ScreenHeight, IsFullScreen);
				PlayerPrefs.SetInt("ScreenWidth", ScreenWidth);
				PlayerPrefs.SetInt("ScreenHeight", ScreenHeight);
			}
		}

		public static void SetFullScreen(bool value)
		{
			// Reapplies the current width and height with the new full-screen flag, then stores
			// the flag as 1 or 0.
			if (IsFullScreen != value)
			{
				IsFullScreen = value;
				Screen.SetResolution(ScreenWidth, ScreenHeight, IsFullScreen);
				PlayerPrefs.SetInt("IsFullScreen", (IsFullScreen) ? 1 : 0);
			}
		}

		public static void SetBorderless(bool value)
		{
			// Only records and stores the flag; the window changes only when UpdateBorderless is
			// called.
			if (IsBorderless != value)
			{
				IsBorderless = value;
				PlayerPrefs.SetInt("IsBorderless", (IsBorderless) ? 1 : 0);
			}
		}

		/// <summary>
		/// Does nothing in full screen; otherwise it picks the frameless or framed window call
		/// according to IsBorderless, so call it after SetFullScreen(false) or SetBorderless.
		/// </summary>
		public static void UpdateBorderless()
		{
			if (IsFullScreen)
            {
				return;
            }

			if (IsBorderless)
			{
				BorderlessWindow.SetFramelessWindow();
			}
			else
			{
				BorderlessWindow.SetFramedWindow();
			}
		}

		public static void SetVSync(bool value)
		{
			// Applies the change at once through vSyncCount 1 or 0 and stores the same 1 or 0.
			if (IsVSync != value)
			{
				IsVSync = value;
				int on = (IsVSync) ? 1 : 0;
				PlayerPrefs.SetInt("IsVSync", on);
				QualitySettings.vSyncCount = on;
			}
		}


		/// <summary>
		/// Counts nested locks, and only the call that takes the count from 0 to 1 force-resets the
		/// player's command system, skipped when no player character exists. Example: two locks
		/// give 2, and IsLockCharacterInput stays true until two unlocks.
		/// </summary>
		public static void LockCharacterInput()
		{
			blockPlayerCharacterInput += 1;

			if (1 != blockPlayerCharacterInput)
			{
				return;
			}

			if (null == CharacterManager.playerCharacter)
			{
				return;
			}

			// 입력중인 명령 완료시키기
			CharacterManager.playerCharacter.commandSystem.ForceResetCommand();
		}

		public static void UnlockCharacterInput()
		{
			// Floors the count at 0, so an unlock without a lock cannot leave a negative count
			// that would cancel a later lock.
			blockPlayerCharacterInput = Mathf.Max(blockPlayerCharacterInput - 1, 0);
		}

		/// <summary>
		/// Drops all nested locks at once, however many callers locked.
		/// </summary>
		public static void ClearCharacterInput()
		{
			blockPlayerCharacterInput = 0;
		}

		public static void LockUIInput()
		{
			// UI input is a plain flag, not a counter: one unlock releases any number of locks.
			blockUIInput = true;
		}

		public static void UnlockUIInput()
		{
			blockUIInput = false;
		}

		public static int GetJoystickID(InputDevices inputDevice)
		{
			// A device with no stored index gives 0.
			if (joystickIDs.ContainsKey(inputDevice))
			{
				return joystickIDs[inputDevice];
			}

			return 0;
		}

		public static void SetJoystickID(InputDevices inputDevice, int joystickID)
		{
			// Adds the device, or overwrites its existing index.
			if (!joystickIDs.ContainsKey(inputDevice))
			{
				joystickIDs.Add(inputDevice, joystickID);
			}
			else
			{
				joystickIDs[inputDevice] = joystickID;
			}
		}

		public static void RemoveJoystickID(InputDevices inputDevice)
		{
			if (joystickIDs.ContainsKey(inputDevice))
			{
				joystickIDs.Remove(inputDevice);
			}
		}

		public static string GetInputTextureName(InputDevices inputDevice)
		{
			// Only keyboard, Xbox and DualShock map to a texture name; any other device gives
			// null.
			switch (inputDevice)
			{
				case InputDevices.KeyBoard:
					return kInputKeyboardTextureName;

				case InputDevices.XBoxPad:
					return kInputXBoxPadTextureName;

				case InputDevices.DualShock:
					return kInputPS4PadTextureName;
			}

			return null;
		}

		/// <summary>
		/// 무한대의 마나 보유
		/// </summary>
		public static void SetManaInfinity(bool value)
		{
			UseManaInfinity = value;
		}

		/// <summary>
		/// 쿨타임 무시
		/// </summary>
		public static void SetIgnoreCooldownTime(bool value)
		{
			IsIgnoreCooldownTime = value;
		}

		/// <summary>
		/// 무적 상태로 플레이어 피격 테스트
		/// </summary>
		public static void SetPlayerInvulnerability(bool value)
		{
			UsePlayerInvulnerability = value;
		}

		public static void SetChangingCommandInput(bool value, CommandNames commandName = CommandNames.None)
		{
			// Turning rebinding off clears the command to None; turning it on stores whatever
			// command is passed.
			if (value)
			{
				isChangingCommandInput = true;
				changingCommandInput = commandName;
			}
			else
			{
				isChangingCommandInput = false;
				changingCommandInput = CommandNames.None;
			}
		}

		public static void SetWaitingInputForTimeStoper(bool value)
		{
			isWaitingInputForTimeStoper = value;
		}
	}
}
