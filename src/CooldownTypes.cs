namespace ObmeRix {

    /// <summary>
    /// All means the cooldown counts in both situations. It is not a bit flag that combines
    /// Activated and AnimationExit.
    /// </summary>
    public enum CooldownTypes {
        None = 0,
        Activated,      // 활성화 시
        AnimationExit,  // 애니메이션 종료 시
        All             // 항상
    }
}
