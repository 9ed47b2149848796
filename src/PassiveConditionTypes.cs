namespace ObmeRix
{
    /// <summary>
    /// 패시브 발동 조건들
    /// </summary>
    public enum PassiveConditionTypes
    {
        /// <summary>
        /// None, 0, means no condition.
        /// </summary>
        None = 0,

        // IntValue1 : 비교 타입
        // IntValue2 : 숫자(%)

        MyHealth = 1,       // 내 체력이 일정 퍼센트 이상이거나 이하일 때
        /// <summary>
        /// Unlike MyHealth, this one only describes the "at or above" case.
        /// </summary>
        TargetHealth = 2,   // 대상의 체력이 일정 퍼센트 이상일 때
        MyMana = 3,         // 내 마나가 일정 퍼센트 이상이거나 이하일 때
        /// <summary>
        /// IntValue2 is the chance to trigger, given as a percent.
        /// </summary>
        Probability = 4,    // 확률 발동
    }
}
