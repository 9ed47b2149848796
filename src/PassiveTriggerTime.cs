namespace ObmeRix
{
    /// <summary>
    /// The explicit values 1 to 3 mark the start, ongoing and end phases of a trigger. None = 0 is
    /// the default.
    /// </summary>
    public enum PassiveTriggerTime
    {
        None = 0,

        Start = 1,  // 시작할 때
        Event = 2,  // 진행 중
        End = 3,    // 끝날 때
    }
}
