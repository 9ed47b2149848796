namespace ObmeRix
{
    /// <summary>
    /// Reserved and ReservedRandom place projectiles in order without overlap. One keeps a fixed
    /// order and the other randomizes it.
    /// </summary>
    public enum ProjectileSpawnOffsets
    {
        None = 0,

        Parent = 1,
        Point = 2,
        Box = 3,
        Reserved = 4,       // 순서대로, 겹치지도 않게 배치
        ReservedRandom = 5, // 순서대로, 겹치지 않게 랜덤하게 배치
        ReservedCircular = 6,
        IntervalPoints = 7,
        Raycast = 8,
    }
}
