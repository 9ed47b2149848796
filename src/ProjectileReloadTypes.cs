/*
 * Byte-backed reload modes. None is 0 and the three modes count up implicitly as 1 to 3.
 */
namespace ObmeRix
{
    public enum ProjectileReloadTypes : byte
    {
        None = 0,

        ReloadAtOnce,
        ReloadOneByOne,
        ReloadOneForEachShot,
    }
}
