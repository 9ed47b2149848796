namespace ObmeRix
{
    /// <summary>
    /// Drop 구성 요소 인터페이스
    /// </summary>
    public interface IDrop
    {
        /// <summary>
        /// Applies the drop's effect.
        /// </summary>
        void Apply();
    }
}
