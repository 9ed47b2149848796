/*
 * Names placement choices for visual effects. None is zero and is the default.
 */
namespace ObmeRix
{
    public enum VFXSpawnPoints
    {
        None = 0,

        TargetPoint,
        TargetParent,

        AttackerPoint,
        AttackerParent,

        Between,
        HitPoint,
        GroundPoint,
    }
}
