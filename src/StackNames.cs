namespace ObmeRix
{
    /// <summary>
    /// The values run from 1 to 18 with no gaps, so Max is 19. That equals the count of all members
    /// before it, including None.
    /// </summary>
    public enum StackNames
    {
        None = 0,

        Electric = 1,
        Ignition = 2,
        Frozen = 3,
        Wind = 4,
        /// <summary>
        /// The comment gives the version range for Heat. The member still has to keep value 5.
        /// </summary>
        Heat = 5,               // 열기 (β 패치~1.0.5v)
        GunDiffusion = 6,       // 확산 사격
        GaleBlade = 7,          // 질풍 누도
        Energized = 8,          // 패시브
        Zealous = 9,            // 만용
        SniperAmmo3Bleeding = 10, // 저격 탄환
        /// <summary>
        /// Razor and GigaDrill bleeding are separate stacks from SniperAmmo3Bleeding, even though
        /// all three bleed.
        /// </summary>
        RazorBleeding = 11, // 면도 날 (맥그리 고정 피해)
        GigaDrillBleeding = 12, // 기가 드릴
        PoisonousMushroomPoisoning = 13, // 독버섯
        Odachi = 14, // 오다치
        Odachi5 = 15, // 오다치
        RapidSlash = 16, // 빠른 베기
        DeadlyPoison = 17, // 치명의 독
        ParalyticPoison = 18, // 마비의 독

        /// <summary>
        /// Add new stacks above Max so that it stays the end marker.
        /// </summary>
        Max,
    }
}
