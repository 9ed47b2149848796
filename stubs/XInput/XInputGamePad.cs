// Stand-in for the XInput game pad (XInputDotNetPure), written from the game's calls (JoystickVibrate.cs). There is
// no pad device here: each pad keeps the motor speeds the game set last, which the host reads with GetVibration. The
// pad enums are the game's own (src/XInputDotNetPure/Enums.cs).
using System.Collections.Generic;

namespace XInputDotNetPure
{
	public static class XInputGamePad
	{
		static readonly Dictionary<PlayerGamePadIndex, float[]> s_Motors = new Dictionary<PlayerGamePadIndex, float[]>();

		public static void SetVibration(PlayerGamePadIndex playerIndex, float leftMotor, float rightMotor)
		{
			s_Motors[playerIndex] = new float[] { leftMotor, rightMotor };
		}

		// Host: the motor speeds of the pad (0 when never set).
		public static void GetVibration(PlayerGamePadIndex playerIndex, out float leftMotor, out float rightMotor)
		{
			float[] motors;
			s_Motors.TryGetValue(playerIndex, out motors);
			leftMotor = motors != null ? motors[0] : 0f;
			rightMotor = motors != null ? motors[1] : 0f;
		}
	}
}
