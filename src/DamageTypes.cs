namespace ObmeRix {

    /// <summary>
    /// These are bit flags (1 and 2), so a value may combine Melee | Projectile = 3. The enum has
    /// no [Flags] attribute, so ToString prints a combined value as the number.
    /// </summary>
    public enum DamageTypes {
        None = 0,
        Melee = 1 << 0, // 근거리 공격
        Projectile = 1 << 1, // 원거리 발사체
    }
}
