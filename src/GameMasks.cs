namespace ObmeRix
{
    /// <summary>
    /// 유니티 Masks
    /// </summary>
    public enum GameMasks
    {
        //
        // Summary:
        //     Mask representing the default layer.
        Default = 0,
        //
        // Summary:
        //     Mask representing layer 8 (not assigned by default).
        Collision = 8,
        //
        // Summary:
        //     Mask representing layer 10 (not assigned by default).
        NPC = 10,
        //
        // Summary:
        //     Mask representing layer 11 (not assigned by default).
        Player = 11,
        //
        // Summary:
        //     Mask representing layer 12 (not assigned by default).
        Monster = 12,
        //
        // Summary:
        //     Mask representing layer 13 (not assigned by default).
        Projectile = 13,
        //
        // Summary:
        //     Mask representing layer 14 (not assigned by default).
        MapObject = 14,
        //
        // Summary:
        //     Mask representing layer 15 (not assigned by default).
        DropObject = 15,
        //
        // Summary:
        //     Mask representing layer 16 (not assigned by default).
        Detectable = 16,
        //
        // Summary:
        //     Mask representing layer 17 (not assigned by default).
        Attackable = 17,
        //
        // Summary:
        //     Mask representing layer 18 (not assigned by default).
        Breakable = 18,
        //
        // Summary:
        //     Mask representing layer 26 (not assigned by default).
        Summon = 26,
        /// <summary>
        /// None uses 999, outside the 0 to 31 range Unity layers can take, so it can never collide
        /// with a real layer.
        /// </summary>
        None = 999
    }
}
