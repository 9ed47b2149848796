namespace ObmeRix
{
    /// <summary>
    /// The passive values use seven digits, for example 1001101. The same-category comments here
    /// label the 10011xx and 10012xx blocks as axe, 10013xx as gun and 10021xx as blade. The last
    /// two digits give the passive index within its block.
    /// </summary>
    public enum WeaponPassiveNames
    {
        None = 0,       // 없음

        // 도끼
        PowerfulStrength = 1001101, // [강인한 힘] 증폭
        CriticalChain = 1001102,    // [치명타 연쇄] 증폭
        EnergySteal = 1001103,      // [활력 흡수] 증폭
        AcceleratedCharge = 1001104, // [가속 충전] 증폭

        EnhancedCharging = 1001201, // [강력한 충전] 증폭
        TripleArcAxe = 1001202,     // [삼중 도끼] 변환
        GiantAxe = 1001203,         // [거대도끼] 변환

        // 총
        BiogenicAbsorption = 1001301,   // [정령 흡수]
        CalmShooting = 1001302,         // [냉정한 사격]
        Chasing = 1001303,              // [추격]
        BrutalShooting = 1001304,       // [난폭한 사격]
        GunPassive5 = 1001305,          // 총 5번째 패시브

        // 검
        Cleave = 1002101,           // [쪼개기]
        ClarityOfMind = 1002102,    // [정신의 이점] 증폭
        Haste = 1002103,            // [신속함]
    }
}
