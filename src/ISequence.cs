namespace ObmeRix
{
    /// <summary>
    /// FSM 방식의 BattleManager에 있는 데이터는 ActiveState에서만 적용 필요한 대처
    /// 연출을 Sequence로 구성하여 관리(ex: 전투 시작, 전투 종료등)
    /// </summary>
    public interface ISequence
    {
        /// <summary>
        /// Invokes the callback registered for the start of the sequence.
        /// </summary>
        void CallStartSequenceCallback();
        /// <summary>
        /// Invokes the callback registered for the end of the sequence.
        /// </summary>
        void CallEndSequenceCallback();
    }
}
