namespace ObmeRix
{
    /// <summary>
    /// 게임 언어
    /// </summary>
    public enum GameLanguages
    {
        /// <summary>
        /// Only the first three languages have explicit values; the rest continue from Japanese, so
        /// inserting a language before German shifts every later numeric value.
        /// </summary>
        English = 0,    // 영어
        Korean = 1,     // 한국어 
        Japanese = 2,   // 일본어 
        ChineseSimplified, // 중국어 (중화 인민 공화국 > 간화자)
        ChineseTraditional, // 중국어 (타이완 > 번체자)
        Russian,    // 러시아어
        German // 독일어
    }
}
