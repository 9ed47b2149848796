namespace ObmeRix
{
    /// <summary>
    /// These are implicit values 1 to 3 after None, covering add, subtract and reset.
    /// </summary>
    public enum StackResults
    {
        None = 0,

        ActivateStack,  // 스택 중첩
        RemoveStack,    // 스택 차감
        ResetCount,     // 스택 초기화
    }
}
