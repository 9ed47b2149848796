namespace ObmeRix
{
    /// <summary>
    /// 기어 상자
    /// </summary>
    public enum GearBoxNames
    {
        /// <summary>
        /// 기본박스
        /// </summary>
        Gear1,

        /// <summary>
        /// 레어박스
        /// </summary>
        Gear2,

        /// <summary>
        /// 멀티박스
        /// </summary>
        Multiple1,

        /// <summary>
        /// 에픽박스
        /// </summary>
        Multiple2,

        /// <summary>
        /// 프린터
        /// </summary>
        Printer,
    }
}
