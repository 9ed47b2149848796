namespace ObmeRix
{
    /// <summary>
    /// Stored in one byte, so there is room for 256 values at most. The members from MaxHealth
    /// onward are numbered implicitly from 0, so inserting or reordering one shifts every later
    /// value and changes the meaning of any saved or serialized byte.
    /// </summary>
    public enum StatNames : byte
    {
        /// <summary>
        /// None is pinned to 249 rather than 0 so that MaxHealth can keep 0. The implicit count
        /// must stay below 249, or a later member will collide with None and share its value.
        /// </summary>
        None = 249,

        // 건강/마나
        MaxHealth = 0, // 최대 건강
        FixedMaxHealth, // 고정값 최대 건강
        ExtraFixedMaxHealth, // 추가 고정값 최대 건강
        MaxMana,
        FixedMaxMana,
        HealthRegeneration,
        ManaRegeneration,
        HealthRecovery,
        ManaRecovery,
        FixedManaRecovery, // 고정값 마나 회복
        ManaFreeRate, // 마나 비소모 확률
        ManaConsumption,
        ManaFixedConsumption,
        ChargeManaConsumption, // 충전 마나 소모
        SkillManaConsumption, // 스킬 마나 소모
        SubWeaponManaConsumption, // 보조 무기 마나 소모

        // 생존/회복 스탯
        DeathDefiance, // 죽음 무시 (사망 시 회복/속도 증가)
        ReviveHealth, // 부활 체력
        BarrierByHealth, // (최대)체력의 ?%만큼 보호막 생성
        BarrierByMaxHealth,
        BarrierByMana,
        BarrierByMaxMana,
        FixedBarrier,
        BarrierRecharge, // 보호막 재충전 시간
        BarrierRegeneration, // 보호막 회복
        BarrierPenetration, // 보호막 관통력
        HealPower, // 회복 효과
        Predation, // 처치 시 체력 회복
        MaxPredation, // 최대 처치 시 체력 회복

        // 피해/치명타 스탯
        TotalDamage, // 치명타 피해와 일반 데미지 통합
        FixedTotalDamage, // 치명타 피해와 일반 데미지 통합
        TotalDamageBelowFortyHealth, // 체력 40% 이하일 때 총 피해
        TotalDamageBelowHalfHealth, // 체력 50% 이하일 때 총 피해
        WeaponDamageAtOwnerMaxHealth, // 장착 시 주인 기본 최대 체력에 비례해 추가 무기 데미지
        WeaponDamage,
        Weapon1Damage,
        Weapon2Damage,
        Weapon3Damage,
        FixedWeaponDamage,
        FixedWeapon1Damage,
        FixedWeapon2Damage,
        FixedWeapon3Damage,
        AttackDamage,
        FixedAttackDamage,
        PowerAttackDamage,
        FixedPowerAttackDamage,
        ChargeDamage,
        FixedChargeDamage,
        ChargeAttackDamage, // 차징 공격 힘
        FixedChargeAttackDamage, // 차징 공격 힘
        ChargeFireDamage, // 차징 발사 힘
        FixedChargeFireDamage, // 차징 발사 힘
        SkillDamage,
        FixedSkillDamage,
        SubWeaponDamage,
        FixedSubWeaponDamage,
        DashAttackDamage,
        FixedDashAttackDamage,
        EnhanceDamage,
        FixedEnhanceDamage,
        AdditionalDamageAtCrowdControl,
        AdditionalDamageAtStateEffect,
        SummonDamage,
        FixedSummonDamage,
        ProjectileDamage,
        FixedProjectileDamage,
        SkillAnotherDamage,
        FixedSkillAnotherDamage,
        MaxSkillAnotherDamage,
        SkillContinuousDamage,
        FixedSkillContinuousDamage,
        MaxSkillContinuousDamage,
        DistanceAttackDamage,
        DistanceMaxAttackDamage,
        PierceAttackDamage,
        MaxHealthAttackDamage,
        MissingHealthSkillDamage,
        SkillDamageToAir,
        Weakness,
        SkillWeakness,
        BleedingWeakness, // 피격 시 객혈 내성
        DamageReflection,
        DamageReduction,
        DamageReductionByHealth,
        DamageMaxReductionByHealth,
        MeleeDamageReduction,
        ProjectileDamageReduction,
        Dodge,
        Evasion, // 회피
        DamageReductionChance,
        DamageReductionByChance,
        AdditionalImmunityDuration, // 면역 시간 증가
        AttackSpeed,
        MoveSpeed,
        AdditionalMoveSpeed,
        CriticalTotalChance,
        CriticalAttackChance,
        CriticalWeaponAttackChance,
        CriticalWeapon1AttackChance,
        CriticalWeapon2AttackChance,
        CriticalWeapon3AttackChance,
        CriticalPowerAttackChance,
        CriticalSkillChance,
        CriticalSubWeaponChance,
        CriticalDashChance,
        CriticalReturnChance,
        CriticalFrozenChance,
        CriticalAttackThroughChance,
        CriticalChanceByMana,
        CriticalChanceByManaRate,
        CriticalChanceAtStateEffect,
        CriticalTotalDamage,
        CriticalWeaponDamage,
        CriticalAttackDamage,
        CriticalPowerAttackDamage,
        CriticalSkillDamage,
        CriticalSubWeaponDamage,
        CriticalDashDamage,
        CriticalReturnDamage,
        CriticalFrozenDamage,
        /// <summary>
        /// The values from here on are still implicit, so adding a member earlier in the list
        /// renumbers all of the elemental stats below.
        /// </summary>
        CriticalTotalDamageBelowThirdHealth, // 체력이 총 체력의 1/3 이하일 때 치명타 데미지

        // 속성 피해 스탯 (추가)
        ElectricDamage, // 전기 피해
        ElectricCoreLevelUp, // 전기 코어 레벨업
        ElectricCoreDropRate, // 전기 코어 드랍 확률
        ElectricChainLightingFixedDamage, // 전기 연쇄 병렬 타격에 의해 가하는 고정값 피해
        ElectricChainLightingTimes, // 전기 연쇄 병렬 타격 횟수
        ElectricChainLightingChainCount, // 전기 연쇄 병렬 타격 연쇄 횟수
        ElectricAdditionalDuration, // 전기 상태 시간 증가
        ResistanceElectric, // 전기 상태 지속 시간 감소

        /// <summary>
        /// The bracketed 6 seconds is a timing rule recorded only in this comment. No value stored
        /// in the enum carries it.
        /// </summary>
        ElectricComboCountAtTime, // 전기 연쇄 타격 시간당 추가 타격 횟수 [6초]
        ElectricThunderTimes, // 전기 번개 소환 횟수

        ElectricDischargeDashCountAtTime, // 전기 방전: 대쉬 공격 강화 시간당 추가 타격 횟수

        IgnitionDamage, // 점화 피해
        IgnitionCoreLevelUp, // 점화 코어 레벨업
        IgnitionCoreDropRate, // 점화 코어 드랍 확률
        BurnGradualFixedDamage, // 화염 지속 시 추가 고정값 피해
        BurnWeakness, // 화염 시 피해
        BurnMaxStackCount, // 최대 누적 횟수
        BurnAttackStackCount, // 공격 타격 시 누적 횟수
        BurnAdditionalDuration, // 지속 시간
        BurnInterval, // 틱 간격
        BurnHealthSteal, // 적 처치 시 파괴된 체력에 비례해 체력 회복 (최대치 존재)

        // 폭발 파생
        IgnitionExplosionDamage, // 화염 폭발 피해 (최대 체력 피해)
        IgnitionChainExplosionDamage, // 연쇄 폭발 피해 증가 (최대 체력 피해)
        IgnitionExplosionChainCount, // 폭발 연쇄 횟수

        // 화염 초격기 파생 (새로 추가한 정수형)
        IgnitionBlazeHitmarkDuration, // 상시 피해 판정(블레이즈 히트마크) 유지 시간
        IgnitionBlazeProjectileDuration, // 추가 발사체(블레이즈 발사체) 유지 시간

        IgnitionFixedFlameCannonDamage, // 화염 포격에 의한 고정값 피해
        IgnitionFlameCannonTimes, // 화염 포격 횟수
        IgnitionFlameCannonAmmos, // 화염 포격 탄수
        IgnitionFixedGuidedFlameMissileSkillDamage, // 유도 화염 유탄 기술에 의한 고정값 피해
        IgnitionGuidedFlameMissileSkillTimes, // 유도 화염 유탄 생성 개수

        TotalDamageByIgnitionCore, // 점화 코어 장착 개수당 총 피해

        ResistanceIgnition, // 화염 확률 감소

        FrozenDamage, // 냉기 피해
        FrozenCoreLevelUp, // 냉기 코어 레벨업
        FrozenCoreDropRate, // 냉기 코어 드랍 확률
        FrozenMaxStackReduction, // 냉기 최대 한계치 감소
        FrozenAdditionalDuration, // 냉기 상태 시간 증가
        FrozenAdditionalTotalDamage, // 냉기 상태 적 대상 추가 총 피해
        FrozenChillDamageReduction, // 냉기 냉한 상태에서의 피해량 감소
        FrozenAdditionalArrowCount, // 냉기 총 요격 능력 추가 화살 수
        DamageReductionByFrozenCore, // 냉기 장착 개수당 피해 감소
        ResistanceFrozen, // 냉기 확률 감소

        ToughnessHeal, // 강인함 회복력 증가
        ToughnessMaxHealth, // 강인함 체력 증가
        HeatStackDuration, // 열기 상태 유지 시간
        HeatStackMaxLevel, // 열기 최대 누적 레벨
        GunDiffusionStackDuration, // 총기 난사 상태 유지 시간
        GunDiffusionStackMaxLevel, // 총기 난사 최대 누적 레벨
        GaleBladeMaxLevel, // 질풍의 검격 최대 레벨
        HealthSteal, // 원거리 피해로 아래의 수치를 퍼센트로 흡수
        ManaSteal, // 마나 흡수
        GemSteal, // 원거리 피해로 아래의 수치를 고정값으로 흡수
        AttackCooldownReductionOnce, // 철갑 충전 시 공격 쿨다운 1회 감소
        SkillCooldownReductionOnce, // 철갑 충전 시 기술 쿨다운 1회 감소
        SubWeaponCooldownReductionOnce, // 철갑 충전 시 보조 무기 쿨다운 1회 감소
        FixedSkillCooldownReductionOnce, // 철갑 충전 시 기술 고정값 쿨다운 1회 감소

        HyperCoreCooldownReductionOnce, // 철갑 충전 시 하이퍼코어 쿨다운 1회 감소
        ActiveGearCooldownReductionOnce, // 철갑 충전 시 액티브 장비 쿨다운 1회 감소

        AttackCooldownReduction, // 철갑 충전 시 마다 공격 쿨다운 감소
        SkillCooldownReduction, // 철갑 충전 시 마다 기술 쿨다운 감소
        FixedSkillCooldownReduction, // 철갑 충전 시 마다 기술 고정값 쿨다운 감소
        SubWeaponCooldownReduction, // 철갑 충전 시 마다 보조 무기 쿨다운 감소
        HyperCoreCooldownReduction, // 철갑 충전 시 마다 하이퍼코어 쿨다운 감소
        ActiveGearCooldownReduction, // 철갑 충전 시 마다 액티브 장비 쿨다운 감소
        ChargeDuration, // 충전 지속 시간
        SkillMaxCharge, // 기술 공격 횟수
        SkillFVDuration, // 영혼 수호 지속시간
        SkillFVSpeed, // 영혼 수호 공격 속도
        AttackAreaExtension, // 공격 마크 영역 확장
        SkillAreaExtension, // 기술 마크 및 칼날 영역 확장
        DashAreaExtension, // 대쉬 마크 및 해방 영역 확장
        AdditionalAttackCount, // 추가 공격 횟수
        AdditionalDashCount, // 추가 대쉬 횟수
        AdditionalFireAmmo, // 추가 발사 장전
        AdditionalFireProjectileThroughCount, // 추가 발사 관통 횟수
        AdditionalSkillProjectileSpeed, // 추가 기술 투사체 속도
        AdditionalSkillProjectileTimes, // 추가 기술 발사 횟수
        AdditionalSkillProjectileDuration, // 추가 기술 투사체 지속 시간
        AdditionalSkillProjectileDistance, // 추가 기술 투사체 이동 거리
        AdditionalSkillProjectileCountAtTime, // 지속 시간 당 추가 기술 투사체 개수
        AdditionalSkillProjectileChainCount, // 추가 기술 투사체 연쇄 횟수
        AdditionalSkillProjectileThroughCount, // 추가 발사기 투사체 관통 횟수

        // blink trait
        Blink, // 순간 이동
        DiveAttack, // 다이브어택
        PowerDiveAttack, // 파워 다이브어택

        // parrying trait
        Parrying, // 패링
        ParryingStun, // 기절 부여 파워 패링

        ReloadDurationReduction, // 재장전 회복 시간 감소
        RefreshCoreList, // 코어의 새로고침 (기존 코어의 레벨을 참고하여 리스트 갱신)
        RefreshCoreType, // 코어 종류의 새로고침 (기존 코어의 레벨을 참고하여 리스트 갱신)
        RefreshedCoreLevel, // 코어의 새로고침 레벨
        /// <summary>
        /// The limit of 56 comes from this comment only. The enum itself does not enforce it.
        /// </summary>
        RefundWeaponEnhance, // 무기 강화 재료의 환급 (최대 56개까지)
        GearBoxDiscount, // 장비 상자 가격 할인
        GearBoxExtraCharge, // 장비 상자 추가 충전
        HankAnvilPass, // 행크의 모루 통과

        EnhanceSkill, // 스킬 강화

        RiskLevelChargeSpeed, // 위험 등급 초월 속도
        AttackManaRecoveryLimitation, // 공격 시 마나 회복 제한 (회피 쿨타임 적용X)

        Blind, // 현혹하다

        ImmuneCC, // 군중제어 면역

        ImmuneHardCC, // CC 면역 - 강공격

        /// <summary>
        /// These gear rarity rates are five consecutive values, in order from Normal to Hero.
        /// </summary>
        GearNormalRate, // 기성품 확률
        GearRareRate, // 레어 확률
        GearEpicRate, // 에픽 확률
        GearLegendaryRate, // 레전더리 확률
        GearHeroRate, // 히어로 확률

        BladeRiftDamage, //검간 균열 피해

        BladeRiftDuration, //검간 균열 적용 시간(초)

        ChainRakeDamage, // 쇠사슬 피해량
        ChainRakeCountAtTime, // 시간 당 쇠사슬 강타 추가 횟수
        ChainRakeSpeed, // 쇠사슬 강타 추가 발사 속도
        ChainRakeDistance, // 쇠사슬 강타 거리 증가
        ChainRakeTimes, // 쇠사슬 강타 발사 횟수

        SpinBladeDuration, // 선풍도의 지속 시간
        SpinBladeCountAtTime, // 시간 당 선풍도 바닥 추가 개수

        DeadlyPoisonInterval, // 맹독 강화 틱 간격
        DeadlyPoisonDamage, // 맹독의 치명타 피해 증가 계수

        // 닌자 소환 파워업
        SummonMeleeNinja, // 근접 닌자 소환
        SummonRangeNinja, // 원거리 닌자 소환
        SummonDashNinja, // 대쉬 닌자 소환
        SummonNinjaMaxCount, // 닌자 소환 전체 인원

        GemAcquisition, // 젬 습득 강화
        RoseAcquisition, // 장미 습득 강화

        /// <summary>
        /// The last member. New stats should be added after it so that existing byte values do not
        /// shift.
        /// </summary>
        FixedCoinAcquisition, // 코인 습득 강화
        FixedChipAcquisition, // 칩 습득 강화
        FixedCubeAcquisition, // 큐브 습득 강화
        ExperienceAcquisition, // 경험 습득 강화
    }
}
