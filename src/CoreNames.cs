namespace ObmeRix {

    /// <summary>
    /// Backed by a byte, so 255 is the upper limit. The highest value used is 94. Values are
    /// explicit and contiguous, so a new core takes the next free number, not a slot in the middle.
    /// </summary>
    public enum CoreNames : byte {
        None = 0,
        #region  속성

        // 1 Circuit
        ElectricWeapon = 1,                 // 전기의 훅머리
        /// <summary>
        /// NormalAttack and SkillAttack follow their Weapon entry directly. The Ignition and Frozen
        /// weapons repeat this same triple.
        /// </summary>
        ElectricWeaponNormalAttack = 2,
        ElectricWeaponSkillAttack = 3,
        ElectricDashAttack = 4,             // 스파크 방전
        DischargeDash = 5,

        // 2 Circuit
        ElectricThunder = 6,                // 전기톱(벼락)
        ElectricRevenge = 7,                // 전기톱(전격)
        ShockGrenade = 8,                   // 감전 수류탄
        ElectricCombo = 9,                  // 전기 콤보

        // 3 Circuit
        ConductiveWeapon = 10,              // 전도성 이펙터
        VoltageEnhancement = 11,            // 전압 증폭
        ElectricModule = 12,                // 회로단락
        ElectricCharging = 13,              // 전하집중

        // 4 Circuit
        ElectronicCannon = 14,              // (전기) 하울링 캐넌
        ChainLightningSpread = 15,          // 체인 라이트닝(확산)
        TargetThunder = 16,                 // 체인 라이트닝(고속회전)
        ChainLightningUpgrade = 17,         // 체인 라이트닝 강화

        // 5 Circuit
        ElectricThunderStorm = 18,          // 스톰 스톰 스톰 스톰 스톰 스톰~폭풍처럼
        Electricshock = 19,                 // 쇼크 인더 박스
        ElectricEmission = 20,              // *쇼크 인더 박스 강화(패시브)
        ElectricGroundedCurrent = 21,       // 전기 분배


        // 6 Ignition
        IgnitionWeapon = 22,                      // 커런던 무버 애쉬
        IgnitionWeaponNormalAttack = 23,
        IgnitionWeaponSkillAttack = 24,
        IgnitionStrike = 25,                      // 잔불 태우기

        // 7 Ignition
        Blaze = 26,                               // 화이어볼 연사
        FlameThrower = 27,                        // 화염 방사
        Heating = 28,                             // 가열

        // 8 Ignition
        ThermalAmplification = 29,              // 열기 폭증
        IgnitionAugment = 30,                   // 화염 마법진

        // 9 Ignition
        ChainExplosion = 31,                    // 체인 폭발(원)
        Combustion = 32,                        // 연소
        FlameCannon = 33,                       // 화염 유도탄
        GuidedFlameMissileSkill = 34,           // 화염 유도탄-> 파이어볼 기관포

        // 10 Ignition
        IgnitionAccerateExplosion = 35,         // 체인 폭발(직선)
        EternalFlame = 36,                      // 지옥불

        // 11 Ignition
        FlareBlitz = 37,                        // 화염 가로지르기 -> 플레어 블리츠

        // 12 Ignition
        GuidedFlameMissile = 38,                // 화염 유도탄
        RageFlame = 39,                         // 용암 구덩이 -> 분노의 화염

        // 13 Ignition
        Lavaruption = 40,                       // 토템 소환 -> 용암 분출
        Fireballlauncher = 41,                  // 파이어볼 연사 강화

        // 14 Wind
        WindWeapon = 42,
        HurricaneDrill = 43,                    // 폭풍 베기
        QuickAttack = 44,                       // 전력 질주 -> 신속한 공격
        Quickmove = 45,                         // 괴멸의 회오리 -> 신속한 이동
        QuickSkill = 46,                        // 돌진 베기 -> 신속한 스킬

        // 15 Wind
        Tornado = 47,                           // 어스퀘이크 스핀 -> 토네이도
        Continuousdash = 48,                    // 연속 돌진
        AutoEnergyCharge = 49,                  // 오드스트로 엑스큐션 -> 에너지 자동충전
        VortexOfDestruction = 50,               // 대지의 파동 -> 파괴의 소용돌이

        // 16 Wind
        WindArrow = 51,                         // 할리퀸스 아쿠아 -> 바람 화살
        WindBlade = 52,                         // 바람 베기


        // 17 Frozen
        FrozenWeapon = 53,
        FrozenWeaponNormalAttack = 54,
        FrozenWeaponSkillAttack = 55,
        FrozenFrostArrow = 56,                  // 서리울음 화살
        FrostSpear = 57,                        // 얼음 자르기
        FrostStorm = 58,                        // 얼음 소환( 눈 폭풍) -> 서리 폭풍

        FrozenDashAttack = 59,                  // 서리돌기

        // 18 Frozen
        IceShard = 60,                          // 얼음 파편
        FrostBarrier = 61,                      // 냉기 방벽
        ColdArmor = 62,                         // 냉기 의복
        IceWall = 63,                           // 얼음 벽

        // 19 Frozen
        FrozenMark = 64,                        // 서리 각인
        FrostWeakening = 65,                    // 냉기 약화
        FreezingBurst = 66,                     // 빙결 파열
        Frostbite = 67,                         // 동상
        FreezeExecute = 68,                     // 결빙 처형

        // 20 Frozen
        ColdCauterization = 69,                 // 냉기 소작
        Frostiness = 70,                        // 살얼음

        // 21 Frozen
        DiveFrostExplosion = 71,                // 프로스트 폭발

        // advance
        EnhancedFrostArrow = 72,                // 화살 속성 강화: 서리울음 화살
        /// <summary>
        /// The entries commented with an arrow are the stronger follow-ups of the entry just before
        /// them.
        /// </summary>
        FrozenGlacialArrow = 73,                // <- 서리울음 화살 강화
        ThrowSpear = 74,                        // 창 던지기
        EnhancedStorm = 75,                     // 눈 폭풍 강화: 서리 폭풍
        Bllizard = 76,                          // <- 서리 폭풍 강화

        #endregion

        #region 체력

        /// <summary>
        /// Non-elemental cores continue the same number sequence from 77.
        /// </summary>
        QuickHealing = 77,                      // 신속한 회복
        Healing = 78,                           // 강력한 회복
        StrengthenStamina = 79,                 // 체력 강화

        // 크리 코어(Skincare : 피부 관리)
        CompoundReinforcement = 80,             // 복합 강화
        EnergyReinforcement = 81,               // 에너지 강화

        #endregion

        #region 방어

        Barrier = 82,                           // 차단 코어

        #endregion

        #region 특수 속성

        // 이그니션 + 프로스트
        IgnitionFrozen = 83,
        FrozenIgnition = 84,

        // 이그니션 + 태풍
        IgnitionGaleforce = 85,
        GaleforceIgnition = 86,

        // 이그니션 + 일렉트릭
        IgnitionElectric = 87,
        ElectricIgnition = 88,

        // 프로스트 + 태풍
        FrozenGaleforce = 89,
        GaleforceFrozen = 90,

        // 프로스트 + 일렉트릭
        FrozenElectric = 91,
        ElectricFrozen = 92,

        // 태풍 + 일렉트릭
        GaleforceElectric = 93,
        ElectricGaleforce = 94,

        #endregion
    }
}
