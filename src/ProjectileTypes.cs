/*
 * Projectile roles as an int enum: Attack is 1, Another is 2 and Return is 3.
 */
namespace ObmeRix
{
    public enum ProjectileTypes
    {
        None = 0,

        Attack = 1,
        Another = 2,
        Return = 3,
    }
}
