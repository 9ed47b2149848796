namespace ObmeRix {

    /// <summary>
    /// The Fixed* entries adjust by a flat amount. GemAcquisition has no such qualifier, so it
    /// should not be assumed to work the same way.
    /// </summary>
    public enum DifficultyNames {
        None = 0,
        GemAcquisition,         // 보석 획득 보정
        FixedRoseAcquisition,   // 장미 획득 보정(수치)
        FixedCoinAcquisition,   // 코인 획득 보정(수치)
        FixedChipAcquisition,   // 칩 획득 보정(수치)
        FixedCubeAcquisition,   // 큐브 획득 보정(수치)
        EliteAttackDamage,      // 엘리트 공격 피해 보정
        BossAttackDamage,       // 보스 공격 피해 보정
        RiskLevelChargeSpeed,   // 위험도 차지 속도 보정
        HealPowerReduction,     // 회복력 감소 보정
        GearBoxExtraCharge,     // 기어 상자 추가 기어 보정
    }
}
