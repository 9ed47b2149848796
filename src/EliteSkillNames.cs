namespace ObmeRix {

    public enum EliteSkillNames {
        None = 0,
        Unstoppable,    // 저지불가
        Blink,          // 빠른 이동(순간이동)
        CorpsesExplosion, // 시체 폭발
        Minefield,      // 지뢰밭
        DeathDefiance,  // 죽음을 넘어선 자
        ElectricShock,  // 감전 피해
    }
}
