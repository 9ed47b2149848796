/*
 * Launch patterns for projectiles. Max comes after the last real type and takes the value 4, one
 * past BuckShot.
 */
namespace ObmeRix
{
    public enum ProjectileLaunchTypes
    {
        None = 0,

        Single,
        Continuous,
        BuckShot,

        Max,
    }
}
