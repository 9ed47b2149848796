/*
 * Defines gamepad slot, button state and dead zone options. Slot One maps to index 0.
 */
namespace XInputDotNetPure
{
    public enum PlayerGamePadIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }

    public enum XInputButtonState
    {
        Pressed = 0,
        Released = 1,
    }

    /// <summary>
    /// None is 2, not 0, so a default-initialized field of this type reads as Circular.
    /// </summary>
    public enum XInputGamePadDeadZone
    {
        Circular = 0,
        IndependentAxes = 1,
        None = 2
    }
}
