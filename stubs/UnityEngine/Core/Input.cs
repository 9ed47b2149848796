// Stand-in for Unity's Input (UnityEngine): keys as the host feeds them with Input.SetKey. GetKeyDown/GetKeyUp are
// true during the frame after the change. The host plugs pads with SetJoystickNames and feeds their buttons and axes
// with SetJoystickButton and SetJoystickAxis: a pad's button is also a key, as in Unity (JoystickButton{b} and
// Joystick{j}Button{b}). The project's input settings name a pad's virtual buttons by those keys' names
// ("joystick {j} button {b}") and its axes "joystick {j} analog {a}", which GetButton and GetAxis read.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Input
	{
		sealed class State
		{
			public bool down;
			public int pressedFrame = -1;
			public int releasedFrame = -1;
		}

		static readonly Dictionary<KeyCode, State> s_Keys = new Dictionary<KeyCode, State>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly Regex s_ButtonName = new Regex(@"^joystick (?:(\d+) )?button (\d+)$");
		static string[] s_JoystickNames = new string[0];
		static int s_AnyPressedFrame = -1;

		// Host: the names of the pads plugged in, a pad's number (joystick j) being its place here plus one.
		public static void SetJoystickNames(params string[] names)
		{
			s_JoystickNames = names;
		}

		// Host: button b (0 to 19) of pad j goes down (true) or up (false).
		public static void SetJoystickButton(int joystick, int button, bool down)
		{
			SetKey(KeyCode.JoystickButton0 + button, down);
			SetKey(JoystickKey(joystick, button), down);
		}

		// The key of button b of pad j (Unity's keys give each pad 20 buttons).
		static KeyCode JoystickKey(int joystick, int button)
		{
			return KeyCode.Joystick1Button0 + (joystick - 1) * 20 + button;
		}

		// Host: axis a of pad j reads value (-1 to 1) until set again.
		public static void SetJoystickAxis(int joystick, int axis, float value)
		{
			s_Axes["joystick " + joystick + " analog " + axis] = value;
		}

		// The key of a button named as Unity names the pad's keys, or None.
		static KeyCode ButtonKey(string buttonName)
		{
			Match match = s_ButtonName.Match(buttonName);
			if (!match.Success)
				return KeyCode.None;
			int button = int.Parse(match.Groups[2].Value);
			if (!match.Groups[1].Success)
				return KeyCode.JoystickButton0 + button;
			return JoystickKey(int.Parse(match.Groups[1].Value), button);
		}

		// Host: a key goes down (true) or up (false).
		public static void SetKey(KeyCode key, bool down)
		{
			State state;
			if (!s_Keys.TryGetValue(key, out state))
			{
				state = new State();
				s_Keys[key] = state;
			}
			Change(state, down);
		}

		static void Change(State state, bool down)
		{
			if (state.down == down)
				return;
			state.down = down;
			// The change shows in the next frame the engine loop runs.
			int frame = Time.frameCount + 1;
			if (down)
			{
				state.pressedFrame = frame;
				s_AnyPressedFrame = frame;
			}
			else
			{
				state.releasedFrame = frame;
			}
		}

		internal static void Reset()
		{
			s_Keys.Clear();
			s_Axes.Clear();
			s_JoystickNames = new string[0];
			s_AnyPressedFrame = -1;
		}

		public static bool GetKey(KeyCode key)
		{
			State state;
			return s_Keys.TryGetValue(key, out state) && state.down;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			State state;
			return s_Keys.TryGetValue(key, out state) && state.pressedFrame == Time.frameCount;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			State state;
			return s_Keys.TryGetValue(key, out state) && state.releasedFrame == Time.frameCount;
		}

		public static bool GetButton(string buttonName)
		{
			return GetKey(ButtonKey(buttonName));
		}

		public static bool GetButtonDown(string buttonName)
		{
			return GetKeyDown(ButtonKey(buttonName));
		}

		public static bool GetButtonUp(string buttonName)
		{
			return GetKeyUp(ButtonKey(buttonName));
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool anyKeyDown
		{
			get { return s_AnyPressedFrame == Time.frameCount; }
		}

		public static string[] GetJoystickNames()
		{
			return (string[])s_JoystickNames.Clone();
		}
	}
}
