/*
 * Declares enums for movement axis pairs, transition shaders, direction, side and follow mode,
 * each numbered implicitly from zero.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum MovementAxis
    {
        XY,
        XZ,
        YZ
    }

    public enum TransitionsFXShaders
    {
        Fade,
        Circle,
        Shutters,
        Wipe,
        Blinds,
        Texture
    }

    public enum TransitionFXDirection
    {
        Horizontal,
        Vertical
    }

    public enum TransitionFXSide
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// BothAxis comes first, so it is the default FollowMode value.
    /// </summary>
    public enum FollowMode
    {
        BothAxis,
        HorizontalAxis,
        VerticalAxis
    }
}
