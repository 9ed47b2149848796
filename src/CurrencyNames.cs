namespace ObmeRix {

    /// <summary>
    /// The values are explicit, presumably because they are shared with the server copy of this
    /// file. Do not renumber them.
    /// </summary>
    public enum CurrencyNames {
        None = 0,

        Gem = 1,   // 보석
        Coin = 2,  // 골드
        Rose = 3,  // 장미
        Chip = 4,  // 칩
        Cube = 5,  // 큐브
        BronzeStar = 6,
    }
}
