// The host's part for the input devices that a scene holds: the input system with its sources, the keyboard and the two
// pads (InputXBoxPad for any pad, InputDualShock for a PlayStation one; each attaches when the stand-in's Input lists
// such a pad), with the stick dead zone their inspector holds; and the vibration entries of JoystickVibrate's
// inspector, one a VibrateTypes (strength, seconds, priority: a higher one cuts a lower one short).
using UnityEngine;

namespace ObmeRix.Example
{
	public static class Pads
	{
		private const float MIN_AXIS = 0.3f;

		public static void BuildInputSystem()
		{
			// Built inactive: the input system finds its sources when it wakes.
			GameObject input = new GameObject("InputSystem");
			input.SetActive(false);
			input.AddComponent<InputSystem>();
			CreateChild(input, "Keyboard").AddComponent<InputKeyboard>();
			CreateChild(input, "XBoxPad").AddComponent<InputXBoxPad>().MinAxis = MIN_AXIS;
			CreateChild(input, "DualShock").AddComponent<InputDualShock>().MinAxis = MIN_AXIS;
			input.SetActive(true);
		}

		public static XVibrate[] Vibrations()
		{
			return new XVibrate[]
			{
				new XVibrate { Type = VibrateTypes.PlayerAttack, Vibration = 0.3f, Duration = 0.1f, Priority = 0 },
				new XVibrate { Type = VibrateTypes.PlayerPowerAttack, Vibration = 0.6f, Duration = 0.15f, Priority = 1 },
				new XVibrate { Type = VibrateTypes.PlayerDiveAttack, Vibration = 0.6f, Duration = 0.15f, Priority = 1 },
				new XVibrate { Type = VibrateTypes.PlayerParrying, Vibration = 0.8f, Duration = 0.2f, Priority = 2 },
				new XVibrate { Type = VibrateTypes.PlayerDamage, Vibration = 0.8f, Duration = 0.3f, Priority = 3 },
				new XVibrate { Type = VibrateTypes.PlayerDie, Vibration = 1f, Duration = 0.5f, Priority = 4 },
			};
		}

		private static GameObject CreateChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}
	}
}
