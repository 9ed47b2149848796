// Stand-in for the XInput game pad (XInputDotNetPure), written from the game's calls (JoystickVibrate.cs). There is
// no pad device here: the vibration asked for each pad is kept so the host can read it. The pad enums are the game's own (src/XInputDotNetPure/Enums.cs).
namespace XInputDotNetPure
{
	public static class XInputGamePad
	{
		private static readonly float[] s_leftMotor = new float[4];
		private static readonly float[] s_rightMotor = new float[4];

		public static void SetVibration(PlayerGamePadIndex playerIndex, float leftMotor, float rightMotor)
		{
			s_leftMotor[(int)playerIndex] = leftMotor;
			s_rightMotor[(int)playerIndex] = rightMotor;
		}

		/// <summary>The vibration last asked for that pad.</summary>
		public static void GetVibration(PlayerGamePadIndex playerIndex, out float leftMotor, out float rightMotor)
		{
			leftMotor = s_leftMotor[(int)playerIndex];
			rightMotor = s_rightMotor[(int)playerIndex];
		}
	}
}
