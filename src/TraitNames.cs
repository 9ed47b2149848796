namespace ObmeRix
{
    /// <summary>
    /// Members after None are numbered implicitly, so inserting a trait in the middle renumbers
    /// every trait after it. Add new traits at the end.
    /// </summary>
    public enum TraitNames
    {
        None = 0,

        NormalAttack, // 보통의 공격
        SkillAttack, // 기술 공격
        AttackSpeed, // 공격 속도

        Jolt, // 질주
        Ruthless, // 무자비
        Zealous, // zealous : 열정적인
        Snatch, // 강탈

        Absorb, // 흡수
        Penetration, // 관통
        Finishing, // 마무리

        Acceleration, // 가속
        Vampire, // 흡혈귀

        MeleeWeaponDefense, // 방어력 1
        BoostingHealth, // 체력 증진
        RangeWeaponDefense, // 방어력 3
        RockSolid, // 단단함
        Evasion, // 회피

        FirstAid, // 구급치료
        Revive, // 소생
        Conditioning, // 컨디션

        BattleStance, // 전투태세
        Predator, // 포식자
        Humility, // 겸손

        Vitality, // 활력
        EnergyBoosting, // 에너지 증진

        SubWeaponUpgrade, // 보조 무기 업그레이드
        /// <summary>
        /// The suffixes such as 1_3 and 3_2 are kept in the form the comments use for tier and
        /// slot.
        /// </summary>
        Tech1_3, // 기술의 1계단 - 3번
        LegendaryHunter, // 전설 사냥꾼
        FinancialStrength, // 재력

        CoreHacking, // 코어 해킹
        NegotiationSkills, // 협상 기술

        BoxHacking, // 상자 해킹
        Tech3_3, // 기술의 3계단 - 3번

        ChangeCoreCase, // 코어 케이스 변경
        HankAnvil, // 행크의 모루

        Tech4_3, // 기술의 4계단 - 3번

        /// <summary>
        /// DiveAttack, PowerDiveAttack, Parrying and ParryingStun share names with StatNames
        /// members but have different numbers. Map between the two enums by name, not by casting.
        /// </summary>
        DiveAttack, // 다이브어택
        PowerDiveAttack, // 파워 다이브어택

        // parrying
        Parrying, // 패링
        ParryingStun, // 기절 부여 파워 패링
        EnergyLeechingParry, // 활력 뱀파이프 파워 패링

        Assist3_2, // 공앙계단 3-2
        Assist4_1, // 공앙계단 4-1
        Assist4_2, // 공앙계단 4-2
    }
}
