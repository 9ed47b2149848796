namespace ObmeRix {

    /// <summary>
    /// None is -1 here, unlike most enums in this set. Currency is the zero value, so a
    /// default-initialised field reads as Currency.
    /// </summary>
    public enum DropObjectTypes {
        None = -1,
        Currency = 0,
        /// <summary>
        /// Food and orb types start at 10, leaving 1–9 unused after Currency.
        /// </summary>
        HealthFood = 10,    // 힐 푸드
        ManaFood = 11,      // 마나 푸드
        Cheese = 12,        // 치즈
        HealthOrb = 13,     // 체력 오브
    }
}
