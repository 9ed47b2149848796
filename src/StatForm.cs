namespace ObmeRix
{
    /// <summary>
    /// As a byte enum, the default value 0 is None. Number and Percent are 1 and 2.
    /// </summary>
    public enum StatForm : byte
    {
        None = 0,

        /// <summary> 숫자 </summary>
        Number,

        /// <summary> 퍼센트 </summary>
        Percent,
    }
}
