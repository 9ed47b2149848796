// Stand-in for the XInput game pad (XInputDotNetPure), written from the game's calls (JoystickVibrate.cs). There is
// no pad device here, so the vibration asked for goes nowhere. The pad enums are the game's own (src/XInputDotNetPure/Enums.cs).
namespace XInputDotNetPure
{
	public static class XInputGamePad
	{
		public static void SetVibration(PlayerGamePadIndex playerIndex, float leftMotor, float rightMotor)
		{
		}
	}
}
