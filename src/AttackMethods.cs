namespace ObmeRix
{
    /// <summary>
    /// How a hitmark delivers its hit. Each direct method has a Projectile variant that is the
    /// same kind of attack carried by a projectile (XAttackComparer pairs them). The values are
    /// explicit because GameTypeConvert.GetHitmarkTID builds hitmark ids from them (value * 1000),
    /// so existing members keep their numbers and new ones go before All.
    /// </summary>
    public enum AttackMethods
    {
        None = 0,

        NormalAttack = 1,
        ChargeAttack = 2,
        SkillAttack = 3,
        SubWeaponAttack = 4,
        DashAttack = 5,

        ProjectileNormal = 6,
        ProjectileCharge = 7,
        ProjectileSkill = 8,
        ProjectileSubWeapon = 9,
        ProjectileDash = 10,

        Heal = 11,
        ProjectileHeal = 12,
        ReCharge = 13,
        RecoveryMana = 14,
        ProjectileRecoveryMana = 15,

        NaturalWeaponAttack = 16,
        ProjectileNaturalWeapon = 17,
        NaturalWeaponCritical = 18,
        ProjectileNaturalWeaponCritical = 19,
        SubWeaponCritical = 20,
        ProjectileSubWeaponCritical = 21,

        /// <summary>
        /// Matches every method where a stat lists the methods it applies to.
        /// </summary>
        All = 99,
    }
}
