namespace ObmeRix
{
    /// <summary>
    /// 히트마크 확장 클래스
    /// </summary>
    public static class HitmarkEx
    {
        // 출혈 히트마크들
        public static HitmarkNames[] BleedingHitmark = new HitmarkNames[]
        {
            HitmarkNames.FlyingSword2Bleeding,
            HitmarkNames.GigaDrillBleeding,
            HitmarkNames.RazorBleeding,
            HitmarkNames.SniperAmmo3Bleeding
        };
    }
}
