/*
 * Lists four door directions: Left as zero, then Right, Up, Down.
 */
namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    public enum DoorDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
