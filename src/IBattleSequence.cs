namespace ObmeRix
{
    /// <summary>
    /// FSM 방식의 BattleManager에 있는 데이터는 ActiveState에서만 적용 필요한 대처
    /// 연출을 Sequence로 구성하여 관리(ex: 전투 시작, 전투 종료등)
    /// </summary>
    public interface IBattleSequence
    {
        /// <summary>
        /// Set up parts that do not depend on being active; this runs before the first Activate.
        /// </summary>
        void Initialize();      // Initialize - Active되지 않는 구성 요소 초기화
        /// <summary>
        /// Reset start values whenever the sequence becomes the active one, so a replayed sequence
        /// does not carry state from its last run.
        /// </summary>
        void Activate();        // Activated(Active 상태로 전환할 때 구성 요소들 처리(시작 리셋, 기존 처리 보완)
        void Deactivate();      // Deactivate(Active 상태에서 전환할 때 구성 요소들 처리
        /// <summary>
        /// Applies the sequence's data; see IEntity for the matching lifecycle names.
        /// </summary>
        void Apply();
        void Release();
        /// <summary>
        /// Per-frame step of the sequence while it is active.
        /// </summary>
        void Execute();
    }
}
