/*
 * Names object tags; Untagged is -1, so Slippery takes 0, while None is set apart at 999.
 */
namespace ObmeRix
{
    /// <summary>
    /// 유니티 태그
    /// </summary>
    public enum GameTags
    {
        Untagged = -1,
        Slippery,
        Through,
        Vital,
        Character,
        Sensor,
        Spawner,
        MovingPlatform,
        None = 999
    }
}
