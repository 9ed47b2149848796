namespace ObmeRix {

    /// <summary>
    /// Members after None are numbered implicitly from 1. Inserting a member in the middle shifts
    /// every later value.
    /// </summary>
    public enum CharacterTypes {
        None = 0,
        Player,             // 플레이어
        Monster,            // 일반 몬스터
        Elite,              // 엘리트 몬스터
        MidBoss,            // 중보스
        Boss,               // 보스 몬스터
        Drone,              // 드론(순찰 드론)
        Core,
        Gear,
        Summon,
        /// <summary>
        /// Max marks the end of the list. Keep it last so that it stays one greater than the
        /// highest real type.
        /// </summary>
        Max,
    }
}
