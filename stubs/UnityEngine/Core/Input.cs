// Stand-in for Unity's Input (UnityEngine): keys as the host feeds them with Input.SetKey. GetKeyDown/GetKeyUp are
// true during the frame after the change. No joysticks are attached, so the joystick buttons the game asks for are
// never down and its joystick axes read 0.
using System.Collections.Generic;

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
		static int s_AnyPressedFrame = -1;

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
			return false;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return false;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static bool anyKeyDown
		{
			get { return s_AnyPressedFrame == Time.frameCount; }
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}
	}
}
