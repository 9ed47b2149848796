namespace ObmeRix
{
    /// <summary>
    /// 기어등급 lv을 숫자로 했을 경우를 고려
    /// </summary>
    public enum Grades
    {
        /// <summary>
        /// None is 0 and the grades count up from 1, so treating a grade as a level number only
        /// holds while the order stays as listed.
        /// </summary>
        None = 0, 
        Normal, 
        Rare, 
        Epic, 
        Legendary, 
        Hero, 
        Risk,
        Active, 
        Hyper,
        /// <summary>
        /// Max comes after the last real grade and can act as a count or upper bound, so new grades
        /// must be added before it.
        /// </summary>
        Max
    }
}
