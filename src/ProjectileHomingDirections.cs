/*
 * Byte-backed homing direction options for projectiles, with explicit values 0 through 4.
 */
namespace ObmeRix
{
    public enum ProjectileHomingDirections : byte
    {
        None = 0,
        Up = 1,
        Down = 2,
        Random = 3,
        PingPong = 4,
    }
}
