/*
 * Declares camera option enums for content fitting, easing, update timing, trigger rails and
 * trigger shape; none sets explicit values, so each starts at zero.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum ContentFitterMode
    {
        AspectRatio,
        FixedWidth,
        FixedHeight
    }

    public enum EaseType
    {
        EaseInOut,
        EaseOut,
        EaseIn,
        Linear
    }

    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        ManualUpdate
    }

    public enum TriggerRailsMode
    {
        Disable,
        Enable
    }

    public enum TriggerShape
    {
        CIRCLE,
        RECTANGLE
    }
}
