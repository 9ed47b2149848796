namespace ObmeRix
{
    /// <summary>
    /// Projectile 이름 정의
    /// </summary>
    public enum ProjectileNames
    {
        /// <summary>
        /// These values are seven- or eight-digit IDs, not a dense range. Keep them as given,
        /// because the leading digits group projectiles by owner.
        /// </summary>
        None = 0,

        // 1001001 Attack 팀별 전용 공격 추가
        Proj_KillSubWeapon = 1001001,
        Proj_KillGauntletFire = 1001006, // 가드닌 건틀릿 패링 발사체
        Proj_KillEsperanzaSubWeapon = 1001007,

        Proj_DarcySubWeapon = 1002001,

        Proj_JennySubWeapon = 1003001,

        // 1001101
        // PlayerWeaponSword
        Proj_BladeRift = 1001101,
        Proj_BladeRiftByTopBlade = 1001102,

        Proj_ChainRake = 1001103,
        Proj_ChainRakeReturn = 1001104,

        Proj_BladeShards = 1001105,
        Proj_BladeShardsByTopBlade = 1001106,

        Proj_SpinBlade = 1001107,

        // 1001201
        // PlayerWeaponAxe
        Proj_AxeChargeMinFire = 1001201,
        Proj_AxeChargeMaxFire = 1001202,
        Proj_AxeSkillFire = 1001203,
        Proj_AxeSkillCriticalGuide = 1001204,
        Proj_AxeSkillHomingFire = 1001205,
        Proj_AxeSkillReturnFire = 1001206,
        Proj_SpinDisc = 1001207,
        Proj_SpinDisc3ReturnFire = 1001208,
        Proj_SpinDisc4AdditionalFire = 1001209,
        Proj_SpinDisc5AdditionalFire = 1001210,
        Proj_SpinDiscReturn = 1001211,
        Proj_SpinDisc5Return = 1001212,
        Proj_PowerWaveFire = 1001213,
        Proj_PowerWave3Fire = 1001214,
        Proj_PhantomAxe2Fire = 1001215,
        Proj_PhantomAxe3Fire = 1001216,
        Proj_PhantomAxe2AnotherFire = 1001217,
        Proj_PhantomAxe3AnotherFire = 1001218,
        Proj_BoomerangAxe = 1001219,
        Proj_BoomerangAxeReturn = 1001220,

        // 1001301
        // PlayerWeaponGun
        Proj_GunFire = 1001301,
        Proj_GunAirFire = 1001302,
        Proj_GunPowerFire = 1001303,
        Proj_GunChargeFire = 1001304,
        Proj_GunChargeMaxFire = 1001305,
        Proj_GunSkillFire = 1001306,
        Proj_SniperAmmoFire = 1001307,
        Proj_DiffusionFiring = 1001308,
        Proj_PierceShootFire = 1001309,
        Proj_ChaseBullet5AnotherFire = 1001310,
        Proj_PlasmaCannonFire = 1001311,
        Proj_PlasmaCannonAnotherFire = 1001312,
        Proj_ChaseBulletFire = 1001313,
        Proj_MineShotFire = 1001314,
        Proj_StraightRocketFire = 1001315,

        // 1001401
        // PlayerWeaponBlade
        Proj_BladeChargeMaxFire = 1001401,

        // 1002101
        // Katana skill
        Proj_ShadowGust = 1002101,                  // 바람 베기
        Proj_ShadowGust2 = 1002102,                  // 투사체 베기
        Proj_ShadowGust3 = 1002103,                  // 투사체 베기
        Proj_ShadowGust4 = 1002104,                  // 투사체 베기
        Proj_AuraBlade = 1002105,                  // 오라 블레이드
        Proj_FlyingSword = 1002106,                  // 비검 투사체
        Proj_FlyingSword5 = 1002107,                  // 비검 투사체 강화
        Proj_FlyingSwordReturn = 1002108,                  // 비검 투사체 강화
        Proj_AirSlash = 1002109,                  // 에어슬래시
        Proj_AirSlash3 = 1002110,                  // 참격 강화
        Proj_AirSlash4 = 1002111,                  // 참격 강화
        Proj_AirSlash5 = 1002112,                  // 참격 강화

        // ---------- 몬스터, 동적 생성 ----------

        // 9001201
        // 닌자
        Proj_RangeNinjaFire = 9001201,          // 표창
        Porj_PoisonShuriken = 9001202,          // 표창

        // 3000001
        Proj_MinefieldFire = 3000001,           // 지뢰 밭

        /// <summary>
        /// Regular monster IDs start with 2. Their elite versions add 1000000, so 2102001 becomes
        /// 3102001.
        /// </summary>
        Proj_GreenFrogFire = 2102001,       // 개구리
        Proj_HornFrogFire = 2106001,        // 개구리
        Proj_HornFrogFire2 = 2106002,        // 개구리
        Proj_GunRatFire = 2107001,          // 쥐
        Proj_PotionRatFire = 2108001,          // 쥐
        Proj_GasRatFire = 2109001,          // 쥐

        Proj_GreenFrogEliteFire = 3102001,      // 개구리
        Proj_HornFrogEliteFire = 3106001,       // 개구리
        Proj_HornFrogEliteFire2 = 3106002,      // 개구리
        Proj_GunRatEliteFire = 3107001,         // 쥐
        Proj_PotionRatEliteFire = 3108001,      // 쥐
        Proj_GasRatEliteFire = 3109001,         // 쥐

        /// <summary>
        /// Boss-tier IDs start with 4 or 5, such as 4101001 for McGree and 5101001 for Ratmotan.
        /// </summary>
        Proj_McGreeFire = 4101001,                  // 맥그리
        Proj_McGreeFireRampage = 4101002,           // 맥그리 발화포
        Proj_McGreeFireFlashbang = 4101003,         // 맥그리 섬광탄
        Proj_McGreeFireBomb = 4101004,              // 맥그리 블록
        Proj_McGreeFireFallenObject = 4101005,      // 맥그리 랜덤

        Proj_RatmotanFireBomb = 5101001,            // 라드몬 폭탄
        Proj_RatmotanFirePoison = 5101002,          // 라드몬 독
        Proj_RatmotanFireShockwave = 5101003,       // 라드몬 충격파

        Proj_StingerFire = 2203001,         // 집게벌레
        Proj_AcidTankFire = 2205001,        // 탱커
        Proj_AcidTankPoisonDropFire = 2205002, // 탱커
        Proj_BulkShockWave = 2209001,       // 불크 충격파
        Proj_GuileFire = 2210001,           // 쉐도우
        Proj_GuileReturnFire = 2210002,     // 쉐도우
        Proj_BulbugFire = 2211001,          // 불벅
        Proj_DeathWormFire = 2213001,       // 지렁이

        Proj_BulkEliteShockWave = 3209001,      // 불크 충격파
        Proj_GuileEliteFire = 3210001,          // 쉐도우
        Proj_GuileEliteReturnFire = 3210002,    // 쉐도우
        Proj_BulbugEliteFire = 3212003,         // 불벅
        Proj_DeathWormEliteFire = 3213001,      // 지렁이

        Proj_CharlotteFire = 4201001,      // 샬롯
        Proj_CharlotteFirePoison = 4201002,      // 샬롯
        Proj_CharlotteFireSplitLarge = 4201003,      // 샬롯
        Proj_CharlotteFireSplitMedium = 4201004,      // 샬롯
        Proj_CharlotteFireSplitSmall = 4201005,      // 샬롯

        Proj_PlantosFireVine = 5201001,          // 플랜토스 가시 넝쿨
        Proj_PlantosFireEnhanceVine = 5201002,          // 플랜토스 가시 넝쿨
        Proj_PlantosFireVineAtOnce = 5201003,           // 플랜토스 가시 넝쿨 
        Proj_PlantosPlantFire = 5202001,                // 플랜토스 식물
        Proj_PlantosSeed = 5202002,                     // 플랜토스 씨앗
        Proj_PlantosTrap = 5202003,                     // 플랜토스 함정
        Proj_PlantosThicketFlowerFire = 5203001,         // 숲의 꽃

        Proj_GhostFire = 2302001,           // 고스트
        Proj_MissileDroneFire = 2303001,    // 미사일 드론

        Proj_RifleManFire = 2401001,        // 라이플 맨
        /// <summary>
        /// This tutorial ID is 10000000 plus the regular ID 2401001, which gives 12401001.
        /// </summary>
        Proj_TutorialRifleManFire = 12401001, // 라이플 맨(튜토리얼)
        Proj_GatlingManFire = 2402001,      // 개틀링 맨

        Proj_TemplerFire = 2406001,     // 탬플러

        Proj_ElectraFire = 4401001,     // 일렉트라
        Proj_ElectraFire2 = 4401002,     // 일렉트라
        Proj_ElectraFire3 = 4401003,     // 일렉트라
        Proj_ElectraDashFire = 4401004,     // 일렉트라
        Proj_ElectraDroneFire = 4402001,    // 일렉트라 드론

        Proj_PanusPattern1Fire = 5401001,       // 파누스 패턴1
        Proj_PanusPattern2Fire = 5401002,       // 파누스 패턴2
        Proj_PanusPowerPattern1Fire = 5402003,  // 파누스 파워패턴1
        Proj_PanusPowerPattern2Fire = 5402004,  // 파누스 파워패턴2

        // 6001001 ~ 6999999 세븐핏 공격
        Proj_Drone1Fire = 6001001,      // 탄막 드론
        Proj_Drone2Fire = 6002001,      // 치료 드론
        Proj_Drone3Fire = 6003001,      // 치료 드론2
        Proj_Drone4Fire = 6004001,      // 치료 드론3
        Proj_Drone5Fire = 6005001,      // 치료 드론4
        Proj_Drone6Fire = 6006001,      // 치료 드론5
        Proj_Drone7Fire = 6007001,      // 이블 드론
        Proj_Drone8Fire = 6008001,      // 치료 드론6
        Proj_Drone9Fire = 6009001,      // 치료 드론7
        Proj_Drone10Fire = 6010001,     // 치료 드론8

        // 8000101 ~ 8999999 실렉크(월드보스) 공격
        Proj_ElectricChainLighting = 8000101,   // 체인 라이트닝
        Proj_ElectricChainLightingAnother = 8000102,    // 체인 라이트닝 다른 대상에게 날아감
        Proj_ElectricThunder = 8000103, // 전뢰
        Proj_TargetThunder = 8000104,   // 연쇄 전뢰
        Proj_ShockGrenade = 8000105,    // 전격 수류탄
        Proj_ElectricCombo = 8000106,   // 강화된 전기 공격 3타
        Proj_ElectricEmission = 8000107,    // 강화된 전기 공격 4타
        Proj_ElectronicCannon = 8000108,    // 천둥의 포
        Proj_ElectronicCannonHoming = 8000109, // 천둥의 포 호밍
        Proj_ElectricThunderStorm = 8000110,    // 뇌격 풍차
        Proj_DischargeDash = 8000111,   // 방전 대시
        Proj_ElectricDischargeDashAnother = 8000112,   // 방전 대시 추가타
        Proj_ElectricGroundedCurrent = 8000113, // 대지의 전류

        Proj_IgnitionExplosion = 8000201,   // 화염 폭발
        Proj_IgnitionChainExplosion = 8000202,  // 연쇄 폭발
        Proj_IgnitionBlaze = 8000203,   // 기염
        Proj_IgnitionFlameCannon = 8000204,    // 화염 대포
        Proj_IgnitionGuidedFlameMissile = 8000205, // 유도 화염 미사일
        Proj_IgnitionGuidedFlameMissileSkill = 8000206, // 유도 화염 미사일 스킬

        Proj_FrostStorm = 8000301,    // 얼음 폭풍
        Proj_FrozenIceShard = 8000302,    // 얼음 파편
        Proj_FrozenFrostArrow = 8000303,    // 서리 화살
        Proj_FrozenFrostSpear = 8000304,    // 서리 창

        /// <summary>
        /// These two IDs are eight digits, well outside the other ranges, so no block above can
        /// reach them.
        /// </summary>
        Proj_PoisonousMushroom = 20001252,    // 독버섯 수류탄
        Proj_GigaDrill = 20001279,    // 기가드릴
    }
}
