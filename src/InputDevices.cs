namespace ObmeRix
{
    /// <summary>
    /// 입력 장치
    /// </summary>
    public enum InputDevices : int
    {
        /// <summary>
        /// KeyBoard is 0, so default(InputDevices) means keyboard rather than None.
        /// </summary>
        KeyBoard = 0,   // 키보드
        XBoxPad = 1,    // XBox패드
        DualShock = 2,  // 듀얼쇼크 패드
        /// <summary>
        /// None is the last value, 3, not the zero default.
        /// </summary>
        None = 3,
    }
}
