namespace ObmeRix {

    /// <summary>
    /// The values go up in steps of 100 to group font categories.
    /// </summary>
    public enum FontTypes {
        None = 0,

        // 타이틀
        Title = 100,

        // 컨텐츠
        Content = 200,

        // 인 게임
        InGame = 300,

        // 숫자
        Number = 400,
    }
}
