namespace ObmeRix
{
    /// <summary>
    /// 맵 오브젝트 명단 (시트 기획 데이터에 기반)
    /// </summary>
    public enum MapObjectNames
    {
        /// <summary>
        /// Only None exists so far. Per the summary, entries follow the planning sheet.
        /// </summary>
        None = 0,
    }
}
