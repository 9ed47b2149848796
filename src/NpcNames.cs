namespace ObmeRix
{
    /// <summary>
    /// NPC 종류
    /// </summary>
    public enum NpcNames
    {
        /// <summary>
        /// The values run from 1 to 25 in groups: player characters 1 to 4, unique monsters 5 to
        /// 10, and shelter entries 11 to 25. Add new names after 25 instead of inserting them, so
        /// existing numbers stay the same.
        /// </summary>
        None = 0,

        // 주인공
        Kill = 1,       // Kill
        Darcy = 2,      // 다시
        Jenny = 3,      // 제니
        Jett = 4,       // 제트

        // 유니크 몬스터
        McGree = 5,     // 맥그리
        Ratmotan = 6,   // 라트모탄
        Electra = 7,    // 일렉트라
        Panus = 8,      // 파누스
        Uranos = 9,     // 우라노스
        /// <summary>
        /// This is grouped with the unique monsters.
        /// </summary>
        Drone = 10,     // 본체(탄)

        // 피난처
        Doctor = 11,    // 의사
        Soliders = 12,  // 병사
        Armstrong = 13, // 암스트롱
        Hank = 14,      // 행크
        Haley = 15,     // 할리
        Honk = 16,      // 호크
        Sophia = 17,    // 소피아
        Rio = 18,       // 리오
        Jack = 19,      // 잭
        UncleMax = 20,  // 맥스 아저씨
        Angela = 21,    // 안젤라
        Django = 22,    // 장고
        EO = 23,        // 이오
        /// <summary>
        /// The shelter group also holds non-person entries such as the blueprint and the
        /// researcher's desk.
        /// </summary>
        BluePrint = 24, // 설계도
        Researcher = 25,// 연구원 책상
    }
}
