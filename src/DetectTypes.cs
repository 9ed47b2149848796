namespace ObmeRix {
    /// <summary>
    /// All and Forward are bits 1 and 2, but Backward = 3 equals All | Forward. Target = 4 reads as
    /// a plain ordinal. Compare these with == rather than with masks.
    /// </summary>
    public enum DetectTypes {
        None        = 0,
        All         = 1 << 0,
        Forward     = 1 << 1,
        Backward    = 3,
        Target      = 4,
    }

    /// <summary>
    /// Selects how multiple detected targets are ordered. RemainingHealthAndDistance sorts by
    /// health first and uses distance as the tie-breaker.
    /// </summary>
    public enum DetectPriorityTypes {
        None = 0,
        Distance,           // 거리
        /// <summary>
        /// CharacterType compares the numeric CharacterTypes values, so the declared order Monster
        /// &lt; Elite &lt; MidBoss &lt; Boss decides the ranking.
        /// </summary>
        CharacterType,      // 캐릭터 타입 (typeA <= typeB)
        RemainingVital,     // 생명력 잔여가 적은 순
        RemainingHealthAndDistance, // 체력이 적은 순 , 거리가 가까운 순
    }
}
