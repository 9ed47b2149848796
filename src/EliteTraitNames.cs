namespace ObmeRix {

    /// <summary>
    /// The first members are implicit (1–4), and ReinforcedArmor and Acceleration are pinned to 5
    /// and 6. Inserting a member before Swiftness would collide with those pinned values.
    /// </summary>
    public enum EliteTraitNames {
        None = 0,
        ResistanceElectric,     // 전기 저항
        ResistanceIgnition,     // 화염 저항
        ResistanceFrozen,       // 냉기 저항
        Swiftness,              // 민첩함
        ReinforcedArmor = 5,    // 강화된 방어구
        Acceleration = 6,       // 가속화
    }
}
