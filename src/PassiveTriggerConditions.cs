namespace ObmeRix
{
    /// <summary>
    /// These values are implicit, counting up by one from None = 0. Adding or moving a member
    /// shifts every member after it, and that changes stored byte values.
    /// </summary>
    public enum PassiveTriggerConditions : byte
    {
        None = 0,

        Activated,              // 패시브가 발동 되었을 때 
        HitEnemy,               // 몬스터 명중 
        CriticalHitEnemy,       // 치명타 공격 명중
        NonCriticalHitEnemy,    // 일반 공격 명중
        KillEnemy,              // 몬스터 처치
        BreakBarrier,           // 보호막 파괴
        /// <summary>
        /// Animation has no comment and counts as value 7 in the sequence.
        /// </summary>
        Animation,

        Hited,                  // 플레이어가 피격 됨
        UseMana,                // 마나를 소모함
        RecoveryHealth,         // 체력이 회복 됨
        RecoveryMana,           // 마나가 회복 됨

        DestroyBreakable,       // 파괴 가능한 오브젝트 파괴
        AddBuff,                // 버프 장착
        AddStack,               // 스택 중첩

        StartGame,              // 현재 스테이지 시작 시점 : 첫방에만 적용되는 특수조건입니다.
        EnterStageFirst,        // 해당 맵 진입시 (최초 1회만 호출됩니다.)
        EnterStage,             // 해당 맵 진입시
        StartBattle,            // 전투 시작
        ClearBattle,            // 전투 종료
        GetCurrency,            // 특정 재화를 플레이어가 획득했을 때

        /// <summary>
        /// CollideWithWall is the last member, value 21. Add new conditions after it so that
        /// earlier values stay the same.
        /// </summary>
        CollideWithWall,        // 벽에 충돌했을 때
    }
}
