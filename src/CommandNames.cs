namespace ObmeRix {

    /// <summary>
    /// Direction is 0 rather than None. A default-initialised CommandNames field therefore reads as
    /// Direction, not as "no command".
    /// </summary>
    public enum CommandNames {
        Direction = 0,      // 방향(X, Y 전체 검출)
        DirectionUp,        // 윗쪽 방향
        DirectionDown,      // 아랫쪽 방향
        DirectionLeft,      // 왼쪽 방향
        DirectionRight,     // 오른쪽 방향
        Jump,               // 점프
        Dash,               // 대시
        Attack,             // 공격
        Skill,              // 스킬 공격
        SubWeapon,          // 서브 무기 사용
        Interaction,        // 상호작용
        Talk,               // 대화
        Pause,              // 일시 정지
        Information,        // 캐릭터 속성 정보
        Parrying,           // 패링
        DownJump,           // 아래로 낙하
        Charge,             // 차지 공격
        ActiveGear,         // 기어 사용
        ActiveCore,         // 코어 사용
        /// <summary>
        /// Submit and Cancel are often bound to the same physical keys as each other. Handlers
        /// should not assume that one key maps to only one command.
        /// </summary>
        Submit,             // UI 제출(주로 No/Cancel 키와 겹침)
        Submit2,            // UI 제출
        Cancel,             // UI 취소(주로 Yes/Submit 키와 겹침)
        Cancel2,            // UI 취소
        PrevPage,           // 페이지 이전 시
        NextPage,           // 페이지 다음 시
        Toggle,             // 토글
        Reload,             // 재장전
        /// <summary>
        /// Each UI and gameplay direction has a second "2" variant, numbered after the first set.
        /// The pairs can be bound separately.
        /// </summary>
        UIDirectionUp,      // UI 윗쪽 방향
        UIDirectionDown,    // UI 아랫쪽 방향
        UIDirectionLeft,    // UI 왼쪽 방향
        UIDirectionRight,   // UI 오른쪽 방향
        UIDirectionUp2,     // UI 윗쪽 방향
        UIDirectionDown2,   // UI 아랫쪽 방향
        UIDirectionLeft2,   // UI 왼쪽 방향
        UIDirectionRight2,  // UI 오른쪽 방향
        /// <summary>
        /// The "2" variants are appended after the UI directions instead of next to DirectionUp.
        /// This keeps the earlier implicit values unchanged.
        /// </summary>
        DirectionUp2,       // 윗쪽 방향
        DirectionDown2,     // 아랫쪽 방향
        DirectionLeft2,     // 왼쪽 방향
        DirectionRight2,    // 오른쪽 방향
        Interaction2,       // 상호작용
        Talk2,              // 대화
        CartoonAction_1,
        CartoonAction_2,
        CartoonAction_3,
        CartoonAction_4,
        CartoonAction_5,
        CartoonAction_6,
        CartoonAction_7,
        CartoonAction_8,
        Back,
        DebugCommand,
        DebugIngameMenu,
        /// <summary>
        /// Select jumps to 100, which leaves room for more implicit commands above Talk2 without
        /// colliding with it.
        /// </summary>
        Select = 100,       // 선택

        /// <summary>
        /// None is 999, the largest value, so it stays clear of both the implicit range and Select.
        /// </summary>
        None = 999,
    }
}
