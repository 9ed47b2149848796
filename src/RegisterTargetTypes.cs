/*
 * Target registration modes: Priority is 1 and Infinity is 2, with None as 0.
 */
namespace ObmeRix
{
    public enum RegisterTargetTypes
    {
        None = 0,

        Priority = 1,
        Infinity = 2,
    }
}
