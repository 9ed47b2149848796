// Stand-in for Unity's Input (UnityEngine): keys, buttons and axes as the host feeds them with Input.SetKey,
// Input.SetButton and Input.SetAxis. GetKeyDown/GetKeyUp (and the button ones) are true during the frame after the change.
// No joysticks are attached.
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
		static readonly Dictionary<string, State> s_Buttons = new Dictionary<string, State>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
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

		// Host: a named button (as in Unity's Input Manager, e.g. "joystick 1 button 0") goes down or up.
		public static void SetButton(string buttonName, bool down)
		{
			State state;
			if (!s_Buttons.TryGetValue(buttonName, out state))
			{
				state = new State();
				s_Buttons[buttonName] = state;
			}
			Change(state, down);
		}

		// Host: the value (-1..1) of a named axis.
		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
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
			s_Buttons.Clear();
			s_Axes.Clear();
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
			State state;
			return s_Buttons.TryGetValue(buttonName, out state) && state.down;
		}

		public static bool GetButtonDown(string buttonName)
		{
			State state;
			return s_Buttons.TryGetValue(buttonName, out state) && state.pressedFrame == Time.frameCount;
		}

		public static bool GetButtonUp(string buttonName)
		{
			State state;
			return s_Buttons.TryGetValue(buttonName, out state) && state.releasedFrame == Time.frameCount;
		}

		// The value the host set (no smoothing); 0 for an axis never set.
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
			return new string[0];
		}
	}
}
