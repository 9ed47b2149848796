namespace ObmeRix {

    /// <summary>
    /// None is 0, and the rest follow implicitly as 1 to 3.
    /// </summary>
    public enum ColorTimes {
        None,
        Duration,                    // 지속 시간만큼
        Repetitive,                  // 반복(누른 시간만큼 / 시간 지속 후 자동 해제)
        Permanental,                 // 영구 지속
    }
}
