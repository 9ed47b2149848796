/*
 * Projectile motion kinds with explicit values 1 to 12. OnTheTarget, OnTheTargetGround and
 * ReturnToOwner continue implicitly as 13 to 15, and Max becomes 16.
 */
namespace ObmeRix
{
    public enum ProjectileMotionTypes
    {
        None = 0,

        Linear = 1,
        LinearToTarget = 2,
        LinearCardinalToTarget = 3,
        DetectLinearToTarget = 4,
        Easing = 5,
        Physics = 6,
        Homing = 7,
        HomingLinear = 8,
        DetectHoming = 9,
        Raycast = 10,

        OnTheSpot = 11,
        OnTheGround = 12,
        OnTheTarget,
        OnTheTargetGround,
        ReturnToOwner,

        Max,
    }
}
