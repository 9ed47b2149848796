/*
 * Movement targets for a projectile, valued 1 to 3, with Max as 4 closing the range.
 */
namespace ObmeRix
{
    public enum ProjectileMovementTypes
    {
        None = 0,

        ToDirection = 1,
        ToPosition = 2,
        ToCharacter = 3,

        Max,
    }
}
