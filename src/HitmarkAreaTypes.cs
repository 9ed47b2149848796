namespace ObmeRix
{
    /// <summary>
    /// 적중 영역 형태
    /// </summary>
    public enum HitmarkAreaTypes
    {
        /// <summary>
        /// None is 0, so a default value means no hit area shape is set.
        /// </summary>
        None,
        Box,
        Circle
    }
}
