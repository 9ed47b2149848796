namespace ObmeRix {

    /// <summary>
    /// None is the default value 0 and marks a reward that is not decided yet.
    /// </summary>
    public enum DoorStageRewardTypes {
        None,       // 없음(보류)
        Core,       // 코어
        Currency,   // 재화
    }
}
