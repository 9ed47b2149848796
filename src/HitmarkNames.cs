/*
 * Names every hitmark as one enum whose values run from None at 0 up to 543, each written out
 * explicitly and each held by exactly one member. Blank lines split the members into runs that
 * share a name prefix, such as Chainsaw, Axe, Gun, Katana, Electric or Ignition, and the numbering
 * carries straight on from one run into the next with no gaps. Because every value is explicit, a
 * member's int does not depend on where it sits in the list. A new member therefore takes the next
 * free number, 544; putting it in the middle would mean renumbering every later member or sharing
 * a value.
 */
namespace ObmeRix
{
    /// <summary>
    /// No base type is given, so the values are stored as int. Casting any int outside 0 to 543
    /// still compiles and yields an unnamed value: ToString returns its digits and Enum.IsDefined
    /// returns false. For a named member, ToString returns the member name, so renaming a member
    /// changes its text form but not its number.
    /// </summary>
    public enum HitmarkNames
    {
        /// <summary>
        /// Zero is given to None, so default(HitmarkNames) and any enum field that was never
        /// assigned read as None rather than as a named move.
        /// </summary>
        None = 0,

        Suicide = 1, // 특수기 자살
        Execution = 2, // 반격기 처형기

        Reflect = 3, // 반사

        NormalAttack = 4, // 일반 공격 -
        SkillAttack = 5, // 스킬 공격
        Jolt = 6, // 동요(들썩임)

        Absorb = 7, // 흡수 -
        Vampire = 8, // 뱀파이어
        FirstAid = 9,
        Conditioning = 10,
        BattleStance = 11,
        GetHPFromThePort = 12,
        EnergyLeechingParry = 13,

        /// <summary>
        /// The Kill-prefixed run covers 14 to 24 and keeps each fire and its projectile as separate
        /// members, for example KillSubWeapon at 16 and KillSubWeaponProjectile at 17.
        /// </summary>
        KillDash = 14,
        KillDashAttack = 15,
        KillSubWeapon = 16,
        KillSubWeaponProjectile = 17,
        KillDivingAttack = 18,
        KillDiveAttack = 19,
        KillParryingAttack = 20,
        KillGauntletFire = 21,
        KillGauntletFireProjectile = 22,
        KillEsperanzaSubWeapon = 23,
        KillEsperanzaSubWeaponProjectile = 24,

        /// <summary>
        /// The Chainsaw run starts at 25 and runs through EnergyStealRecoveryMana at 48, taking in
        /// the PiercingWave, SpinBlade, BladeShards, ChainGrinder, BladeRift, ChainRake and
        /// TopBlade names along the way.
        /// </summary>
        ChainsawAirAttack = 25,
        ChainsawAttack1 = 26,
        ChainsawAttack2 = 27,
        ChainsawAttack3 = 28,
        ChainsawAttack4 = 29,
        ChainsawAttack5 = 30,
        ChainsawSkill = 31,
        PiercingWave = 32,
        SpinBladeFire = 33,
        SpinBladeProjectile = 34,
        BladeShardsFire = 35,
        BladeShardsProjectile = 36,
        ChainGrinder = 37,
        ChainGrinder3BladeRiftFire = 38,
        BladeRiftProjectile = 39,
        ChainRakeFire = 40,
        ChainRakeProjectile = 41,
        ChainRakeReturnFire = 42,
        ChainRakeReturnProjectile = 43,
        TopBlade = 44,
        TopBlade3BladeShardsFire = 45,
        TopBlade4BladeRiftFire = 46,
        TopBladeProjectile = 47,
        EnergyStealRecoveryMana = 48, // 에너지 강탈

        /// <summary>
        /// The Axe run covers 49 to 97. Fire and projectile members are paired only by name, not by
        /// adjacent values: SpinDiscFire is 66 while SpinDiscProjectile is 72, so code cannot
        /// assume a projectile is its fire value plus one.
        /// </summary>
        AxeAirAttack = 49,
        AxeAttack1 = 50,
        AxeAttack2 = 51,
        AxeAttack3 = 52,
        AxeCharge = 53,
        AxeChargeMinFire = 54,
        AxeChargeMaxFire = 55,
        AxeChargeMaxProjectile = 56,
        AxeSkillFire = 57,
        AxeSkillHomingFire = 58,
        AxeSkillReturnFire = 59,
        AxeSkillProjectile = 60,
        AxeSkillReturnProjectile = 61,
        SpinDash = 62,
        SpinDashTarget = 63,
        SpinDash3Target = 64,
        SpinDash5Area = 65,
        SpinDiscFire = 66,
        SpinDisc3ReturnFire = 67,
        SpinDisc4AdditionalFire = 68,
        SpinDisc5AdditionalFire = 69,
        SpinDiscReturnFire = 70,
        SpinDisc5ReturnFire = 71,
        SpinDiscProjectile = 72,
        SpinDiscReturnProjectile = 73,
        SpinDisc5ReturnProjectile = 74,
        PowerWaveFire = 75,
        PowerWave3Fire = 76,
        PhantomAxe2Fire = 77,
        PhantomAxe2FireProjectile = 78,
        PhantomAxe3Fire = 79,
        PhantomAxe3FireProjectile = 80,
        PhantomAxe2AnotherFire = 81,
        PhantomAxe2AnotherFireProjectile = 82,
        PhantomAxe3AnotherFire = 83,
        PhantomAxe3AnotherFireProjectile = 84,
        PhantomAxeExplosion = 85,
        HeatingAxeExplosion = 86,
        HitExplosion = 87,
        HitExplosion3 = 88,
        HitExplosion5 = 89,
        BoomerangAxeFire = 90,
        BoomerangAxeProjectile = 91,
        BoomerangAxeReturnFire = 92,
        BoomerangAxeReturnProjectile = 93,
        Whirlwind = 94,
        Whirlwind2 = 95,
        WhirlwindPulling = 96,
        WhirlwindHeal = 97,

        /// <summary>
        /// The Gun run covers 98 to 140. Some shots have three members, as with GunSkillFire 108,
        /// GunSkillFireProjectile 109 and GunSkillFireProjectileAttack 110.
        /// </summary>
        GunFire = 98,
        GunFireProjectile = 99,
        GunAirFire = 100,
        GunAirFireProjectile = 101,
        GunPowerFire = 102,
        GunPowerFireProjectile = 103,
        GunChargeFire = 104,
        GunChargeFireProjectile = 105,
        GunChargeMaxFire = 106,
        GunChargeMaxFireProjectile = 107,
        GunSkillFire = 108,
        GunSkillFireProjectile = 109,
        GunSkillFireProjectileAttack = 110,
        /// <summary>
        /// Each ReinforcedMarking member sits exactly 4 above the Marking member of the same
        /// suffix. For example, Marking3Explosion is 112 and ReinforcedMarking3Explosion is 116.
        /// </summary>
        Marking2ManaRecovery = 111,
        Marking3Explosion = 112,
        Marking4Heal = 113,
        Marking5Diffusion = 114,
        ReinforcedMarking2ManaRecovery = 115,
        ReinforcedMarking3Explosion = 116,
        ReinforcedMarking4Heal = 117,
        ReinforcedMarking5Diffusion = 118,
        BondageBullet2Diffusion = 119,
        BondageBullet4Dot = 120,
        SniperAmmoFire = 121,
        SniperAmmoFireProjectile = 122,
        SniperAmmo3Bleeding = 123,
        DiffusionFiring = 124,
        DiffusionFiringAir = 125,
        DiffusionFiringProjectile = 126,
        PierceShootFire = 127,
        PierceShootFireProjectile = 128,
        PlasmaCannonFire = 129,
        PlasmaCannonFireProjectile = 130,
        PlasmaCannonAnotherFire = 131,
        PlasmaCannonAnotherFireProjectile = 132,
        ChaseBulletFire = 133,
        ChaseBulletFireProjectile = 134,
        ChaseBullet5AnotherFire = 135,
        ChaseBullet5AnotherFireProjectile = 136,
        MineShotFire = 137,
        MineShotFireProjectile = 138,
        StraightRocketFire = 139,
        StraightRocketFireProjectile = 140,

        /// <summary>
        /// The Blade run covers 141 to 148, followed by the two Tutorial members at 149 and 150 and
        /// the three Elite members at 151 to 153.
        /// </summary>
        BladeAirAttack = 141,
        BladeAttack1 = 142,
        BladeAttack2 = 143,
        BladeAttack3 = 144,
        BladeChargeAttack = 145,
        BladeChargeMaxFire = 146,
        BladeChargeMaxProjectile = 147,
        BladeSkill = 148,

        TutorialRifleManFire = 149,
        TutorialRifleManFireProjectile = 150,

        EliteCorpsesExplosion = 151,
        EliteMinefieldFire = 152,
        EliteMinefieldProjectile = 153,

        /// <summary>
        /// The plain run 154 to 170 and the Elite run 171 to 187 list the same 17 names in the same
        /// order. Each elite value is therefore the plain value plus 17: GunRatFire is 165 and
        /// GunRatEliteFire is 182.
        /// </summary>
        RedHairRatAttack = 154,
        GreenFrogFire = 155,
        GreenFrogProjectile = 156,
        ZatoDashAttack = 157,
        HammerFrogAttack = 158,
        HammerFrogDashAttack = 159,
        HornFrogFire = 160,
        HornFrogFire2 = 161,
        HornFrogProjectile = 162,
        HornFrogProjectile2 = 163,
        ChainsawRatAttack = 164,
        GunRatFire = 165,
        GunRatFireProjectile = 166,
        PotionRatFire = 167,
        PotionRatFireProjectile = 168,
        GasRatFire = 169,
        GasRatFireProjectile = 170,

        RedHairRatEliteAttack = 171,
        GreenFrogEliteFire = 172,
        GreenFrogEliteProjectile = 173,
        ZatoEliteDashAttack = 174,
        HammerFrogEliteAttack = 175,
        HammerFrogEliteDashAttack = 176,
        HornFrogEliteFire = 177,
        HornFrogEliteFire2 = 178,
        HornFrogEliteProjectile = 179,
        HornFrogEliteProjectile2 = 180,
        ChainsawRatEliteAttack = 181,
        GunRatEliteFire = 182,
        GunRatEliteFireProjectile = 183,
        PotionRatEliteFire = 184,
        PotionRatEliteFireProjectile = 185,
        GasRatEliteFire = 186,
        GasRatEliteFireProjectile = 187,

        /// <summary>
        /// The McGree members take 188 to 197 and the Ratmotan members below take 198 to 208.
        /// </summary>
        McGreeFire = 188,
        McGreeFireProjectile = 189,
        McGreeFireRampage = 190,
        McGreeFireFlashbang = 191,
        McGreeFireFlashbangProjectile = 192,
        McGreeFireBomb = 193,
        McGreeFireBombProjectile = 194,
        McGreeFireFallenObject = 195,
        McGreeFireFallenObjectProjectile = 196,
        McGreeDash = 197,

        RatmotanAttack = 198,
        RatmotanFireShockwave = 199,
        RatmotanFireShockwaveProjectile = 200,
        RatmotanFireBomb = 201,
        RatmotanFireBombProjectile = 202,
        RatmotanDashAttack = 203,
        RatmotanFirePoison = 204,
        RatmotanFirePoisonProjectile = 205,
        RatmotanAttackPoison = 206,
        RatmotanBuffAttack = 207,
        RatmotanJumpSmash = 208,

        /// <summary>
        /// This run has 31 plain members (209 to 239) and then 29 elite members (240 to 268).
        /// AcidTankPoisonDropFire and AcidTankPoisonDropProjectile at 218 and 219 have no
        /// Elite-named member, so the offset changes: it is 31 before them (DeadCopAttack1 209 and
        /// DeadCopEliteAttack1 240) and 29 after them (WhiplanterAttack 220 and
        /// WhiplanterEliteAttack 249).
        /// </summary>
        DeadCopAttack1 = 209,
        DeadCopAttack2 = 210,
        DeadCopDashAttack = 211,
        JumpSpiderAttack = 212,
        StingerFire = 213,
        StingerFireProjectile = 214,
        HornetisAttack = 215,
        AcidTankFire = 216,
        AcidTankFireProjectile = 217,
        AcidTankPoisonDropFire = 218,
        AcidTankPoisonDropProjectile = 219,
        WhiplanterAttack = 220,
        WhiplanterAttack2 = 221,
        WhiplanterHeal = 222,
        HiveSpawn = 223,
        RunnerAttack = 224,
        BulkAttack = 225,
        BulkShockwaveFire = 226,
        BulkShockWaveProjectile = 227,
        BulkDash = 228,
        GuileAttack = 229,
        GuileFire = 230,
        GuileProjectile = 231,
        GuileReturnFire = 232,
        GuileReturnProjectile = 233,
        StalkerDash = 234,
        StalkerAttack = 235,
        BulbugFire = 236,
        BulbugProjectile = 237,
        DeathWormFire = 238,
        DeathWormProjectile = 239,
        DeadCopEliteAttack1 = 240,
        DeadCopEliteAttack2 = 241,
        DeadCopEliteDashAttack = 242,
        JumpSpiderEliteAttack = 243,
        StingerEliteFire = 244,
        StingerEliteFireProjectile = 245,
        HornetisEliteAttack = 246,
        AcidTankEliteFire = 247,
        AcidTankEliteFireProjectile = 248,
        WhiplanterEliteAttack = 249,
        WhiplanterEliteAttack2 = 250,
        WhiplanterEliteHeal = 251,
        HiveEliteSpawn = 252,
        RunnerEliteAttack = 253,
        BulkEliteAttack = 254,
        BulkEliteShockwaveFire = 255,
        BulkEliteShockWaveProjectile = 256,
        BulkEliteDash = 257,
        GuileEliteAttack = 258,
        GuileEliteFire = 259,
        GuileEliteProjectile = 260,
        GuileEliteReturnFire = 261,
        GuileEliteReturnProjectile = 262,
        StalkerEliteDash = 263,
        StalkerEliteAttack = 264,
        BulbugEliteFire = 265,
        BulbugEliteProjectile = 266,
        DeathWormEliteFire = 267,
        DeathWormEliteProjectile = 268,

        /// <summary>
        /// The Charlotte run covers 269 to 283. The three split sizes come as fire members 277 to
        /// 279 and then projectile members 280 to 282, so each split projectile is its fire value
        /// plus 3.
        /// </summary>
        CharlotteFire = 269,
        CharlotteFireProjectile = 270,
        CharlotteFirePoison = 271,
        CharlotteFirePoisonProjectile = 272,
        CharlotteSpawn = 273,
        CharlotteDashAttack = 274,
        CharlotteSmashAttack = 275,
        CharlotteDashRollback = 276,
        CharlotteFireSplitLarge = 277,
        CharlotteFireSplitMedium = 278,
        CharlotteFireSplitSmall = 279,
        CharlotteFireSplitLargeProjectile = 280,
        CharlotteFireSplitMediumProjectile = 281,
        CharlotteFireSplitSmallProjectile = 282,
        CharlotteEggSpawn = 283,

        /// <summary>
        /// The Plantos run covers 284 to 302.
        /// </summary>
        PlantosAttackThorns = 284,
        PlantosFireVineInward = 285,
        PlantosFireVineOutward = 286,
        PlantosFireVineInwardPingPong = 287,
        PlantosFireVineOutwardPingPong = 288,
        PlantosFireVineAtOnce = 289,
        PlantosFireVineProjectile = 290,
        PlantosSpawnPlant = 291,
        PlantosSpawnThicket = 292,
        PlantosSolarBeam = 293,
        PlantosVineWhip = 294,
        PlantosPlantAttack = 295,
        PlantosPlantFire = 296,
        PlantosPlantFireProjectile = 297,
        PlantosPlantFireSeed = 298,
        PlantosPlantFireTrap = 299,
        PlantosPlantTrapBinding = 300,
        PlantosThicketFlowerFire = 301,
        PlantosThicketFlowerFireProjectile = 302,

        /// <summary>
        /// BatBoyAttack through BuffaloSkill (303 to 311) are repeated as Elite members 312 to 320
        /// in the same order, an offset of 9. For example, ShadowSkill is 309 and ShadowEliteSkill
        /// is 318.
        /// </summary>
        BatBoyAttack = 303,
        GhostFire = 304,
        GhostFireProjectile = 305,
        MissileDroneFire = 306,
        MissileDroneFireProjectile = 307,
        ShadowAttack = 308,
        ShadowSkill = 309,
        BuffaloAttack = 310,
        BuffaloSkill = 311,

        BatBoyEliteAttack = 312,
        GhostEliteFire = 313,
        GhostEliteFireProjectile = 314,
        MissileDroneEliteFire = 315,
        MissileDroneEliteFireProjectile = 316,
        ShadowEliteAttack = 317,
        ShadowEliteSkill = 318,
        BuffaloEliteAttack = 319,
        BuffaloEliteSkill = 320,

        /// <summary>
        /// This run covers 321 to 359 and mixes several name prefixes before the Ninja run starts
        /// at 360.
        /// </summary>
        RifleManFire1 = 321,
        RifleManFire2 = 322,
        RifleManFire3 = 323,
        RifleManProjectile = 324,
        GatlingManFire = 325,
        GatlingManDashAttack = 326,
        GatlingManProjectile = 327,
        DiveDroneAttack = 328,
        LightsaberAttack = 329,
        LightsaberDashAttack = 330,
        TemplerDashAttack = 331,
        TemplerDashRollback = 332,
        TemplerFire = 333,
        TemplerFireProjectile = 334,
        ElectraFire = 335,
        ElectraFireProjectile = 336,
        ElectraFire2 = 337,
        ElectraFire2Projectile = 338,
        ElectraFire3 = 339,
        ElectraFire3Projectile = 340,
        ElectraDashAttack = 341,
        ElectraDashFire = 342,
        ElectraSpawnDrone = 343,
        ElectraDroneFire = 344,
        ElectraDroneFireProjecitle = 345,
        /// <summary>
        /// The six PanusPattern members (346 to 351) are repeated as PanusPowerPattern members (352
        /// to 357) in the same order, so each Power value is the plain value plus 6. For example,
        /// PanusPattern2Fire is 348 and PanusPowerPattern2Fire is 354.
        /// </summary>
        PanusPattern1Fire = 346,
        PanusPattern1FireProjectile = 347,
        PanusPattern2Fire = 348,
        PanusPattern2FireProjectile = 349,
        PanusPattern3DiveAttack = 350,
        PanusPattern3DashAttack = 351,
        PanusPowerPattern1Fire = 352,
        PanusPowerPattern1FireProjectile = 353,
        PanusPowerPattern2Fire = 354,
        PanusPowerPattern2FireProjectile = 355,
        PanusPowerPattern3DiveAttack = 356,
        PanusPowerPattern3DashAttack = 357,
        UranosPattern1Attack = 358,
        UranosPattern1Attack2 = 359,

        MeleeNinjaAttack = 360,
        RangeNinjaFire = 361,
        RangeNinjaProjectile = 362,
        DashNinjaAttack = 363,

        /// <summary>
        /// The Drone members follow a fixed stride: DroneNFire is 362 + 2N and its projectile is
        /// one higher. So Drone1Fire is 364, Drone10Fire is 382 and Drone10FireProjectile is 383.
        /// </summary>
        Drone1Fire = 364,
        Drone1FireProjectile = 365,
        Drone2Fire = 366,
        Drone2FireProjectile = 367,
        Drone3Fire = 368,
        Drone3FireProjectile = 369,
        Drone4Fire = 370,
        Drone4FireProjectile = 371,
        Drone5Fire = 372,
        Drone5FireProjectile = 373,
        Drone6Fire = 374,
        Drone6FireProjectile = 375,
        Drone7Fire = 376,
        Drone7FireProjectile = 377,
        Drone8Fire = 378,
        Drone8FireProjectile = 379,
        Drone9Fire = 380,
        Drone9FireProjectile = 381,
        Drone10Fire = 382,
        Drone10FireProjectile = 383,

        ProjectileLauncherInPrison = 384, // 감옥지대 투사 발사대

        /// <summary>
        /// The Electric run covers 385 to 415, 31 members in all.
        /// </summary>
        ElectricChainLightingFire = 385,
        ElectricChainLightingProjectile = 386,
        ElectricChainLightingAnotherFire = 387,
        ElectricChainLightingAnotherProjectile = 388,
        ElectricDashAttack = 389,
        ElectricThunderFire = 390,
        ElectricThunderProjectile = 391,
        ElectricTargetThunderFire = 392,
        ElectricTargetThunderProjectile = 393,
        ElectricShockGrenadeFire = 394,
        ElectricShockGrenadeProjectile = 395,
        ElectricShockGrenadeComboFire = 396,
        ElectricRevenge = 397,
        ElectricEmissionFire = 398,
        ElectricEmissionProjectile = 399,
        ElectricElectronicCannonFire = 400,
        ElectricElectronicCannonProjectile = 401,
        ElectricElectronicCannonHomingFire = 402,
        ElectricElectronicCannonHomingProjectile = 403,
        ElectricElectronicCannonCCDamage = 404,
        ElectricThunderStormStart = 405,
        ElectricThunderStormFire = 406,
        ElectricThunderStormProjectile = 407,
        ElectricThunderStormSmash = 408,
        ElectricDischargeDashFire = 409,
        ElectricDischargeDashProjectile = 410,
        ElectricDischargeDashAnotherFire = 411,
        ElectricDischargeDashAnotherProjectile = 412,
        ElectricModuleRecoveryMana = 413,
        ElectricGroundedCurrentFire = 414,      // 접지 전류
        ElectricGroundedCurrentProjectile = 415,

        /// <summary>
        /// The Ignition run covers 416 to 433.
        /// </summary>
        IgnitionBurn = 416,
        IgnitionExplosionFire = 417,
        IgnitionExplosionProjectile = 418,
        IgnitionChainExplosionFIre = 419,
        IgnitionChainExplosionProjectile = 420,
        IgnitionFlameThrower = 421,
        IgnitionDashAttack = 422,
        IgnitionBlazeFire = 423,
        IgnitionBlazeProjectile = 424,
        IgnitionFlameCannonFire = 425,
        IgnitionFlameCannonProjectile = 426,
        IgnitionGuidedFlameMissileFire = 427,
        IgnitionGuidedFlameMissileProjectile = 428,
        IgnitionGuidedFlameMissileSkillFire = 429,
        IgnitionGuidedFlameMissileSkillProjectile = 430,
        IgnitionFlareBlitzReady = 431,
        IgnitionFlareBlitz = 432,
        IgnitionFlareBlitzFinish = 433,

        /// <summary>
        /// The Frozen-prefixed members take 434 to 443, followed by FreezeExecute at 444 and the
        /// three ColdCauterization members at 445 to 447.
        /// </summary>
        FrozenWeapon = 434,
        FrozenFrostStormFire = 435,
        FrozenFrostStormProjectile = 436,
        FrozenDashAttack = 437,
        FrozenIceShardFire = 438,
        FrozenIceShardProjectile = 439,
        FrozenFrostArrow = 440,
        FrozenFrostArrowProjectile = 441,
        FrozenFrostSpear = 442,
        FrozenFrostSpearProjectile = 443,
        FreezeExecute = 444,
        ColdCauterizationStart = 445, // 냉각 소작
        ColdCauterizationHeal = 446, // 냉각 소작
        ColdCauterizationExplosion = 447, // 냉각 소작

        /// <summary>
        /// This run covers 448 to 474. GigaDrill at 462 is the only member of the GigaDrill trio
        /// without a trailing comment.
        /// </summary>
        QuickHealing = 448, // 신속 치유
        Healing = 449, // 치유
        JewelyBox = 450, // 보석 상자
        RazorBleeding = 451, // 현자의 출혈
        SolarPanel = 452, // 태양 전지
        LightningRod = 453, // 피뢰침
        ToyHammer = 454, // 장난감 망치
        PoisonousMushroom = 455, // 독성 버섯
        PoisonousMushroomProjectile = 456, // 독성 버섯
        PoisonousMushroomPoisoning = 457, // 독성 버섯
        Cactus = 458, // 선인장
        Bandage = 459, // 붕대
        IronMaiden = 460, // 아이언 메이든
        IronMaidenSide = 461, // 아이언 메이든 사이드
        GigaDrill = 462,
        GigaDrillProjectile = 463, // 기가 드릴
        GigaDrillBleeding = 464, // 기가 드릴 출혈
        CookingHeal = 465, // 요리 - 체력 회복
        AutoGear = 466,
        DarcyDash = 467, // 다시 대시
        DarcySubWeapon = 468, // 서브 무기
        DarcySubWeaponProjectile = 469, // 서브 무기 투사
        JennyDash = 470, // 제니 대시
        JennyDashAttack = 471, // 제니 대시 공격
        JennySubWeapon = 472, // 제니 서브 무기
        JennySubWeaponProjectile = 473, // 제니 서브 무기 투사
        ClarityOfMind = 474, // 투명의 마음

        /// <summary>
        /// The Katana run covers 475 to 491. Each ShadowGust level from 1 to 4 takes a fire value
        /// followed by a projectile value one higher.
        /// </summary>
        KatanaAirAttack = 475,
        KatanaAttack1 = 476,
        KatanaAttack2 = 477,
        KatanaAttack3 = 478,
        KatanaChargeAttack = 479,
        KatanaSkill = 480,
        KatanaDashAttack = 481,
        GaleBlade = 482, // 질풍의 검
        GaleBlade2 = 483, // 질풍의 검2
        ShadowGustFire = 484, // 그림자 돌풍 발사
        ShadowGustProjectile = 485, // 그림자 돌풍 투사체
        ShadowGust2Fire = 486, // 그림자 돌풍 2 발사
        ShadowGust2Projectile = 487, // 그림자 돌풍 2 투사체
        ShadowGust3Fire = 488, // 그림자 돌풍 3 발사
        ShadowGust3Projectile = 489, // 그림자 돌풍 3 투사체
        ShadowGust4Fire = 490, // 그림자 돌풍 4 발사
        ShadowGust4Projectile = 491, // 그림자 돌풍 4 투사체

        /// <summary>
        /// This run covers 492 to 505.
        /// </summary>
        Flash = 492, // 플래시
        FlashAttack = 493, // 플래시 공격
        FlashAttack2 = 494, // 플래시 공격2
        FlashAttack4 = 495, // 플래시 공격4
        AuraBladeBuff = 496, // 오라 블레이드 버프
        AuraBladeFire = 497, // 오라 블레이드 발사
        AuraBladeProjectile = 498, // 오라 블레이드 투사체
        AuraBlade4Stun = 499, // 오라 블레이드 4 기절
        Shatter4Heal = 500, // 파편 4 회복
        Odachi1 = 501, // 오다치 1
        Odachi2 = 502, // 오다치 2
        Odachi3 = 503, // 오다치 3
        Odachi3ManaRecovery = 504, // 오다치 3 마나 회복
        OdachiMaxStack = 505, // 오다치 최대 스택

        /// <summary>
        /// The RapidSlash run covers 506 to 514.
        /// </summary>
        RapidSlashAttack1 = 506, // 질풍 베기 공격1
        RapidSlashAttack2 = 507, // 질풍 베기 공격2
        RapidSlashAttack3 = 508, // 질풍 베기 공격3
        RapidSlashAttack4 = 509, // 질풍 베기 공격4
        RapidSlashAttack5 = 510, // 질풍 베기 공격5
        RapidSlashAttack6 = 511, // 질풍 베기 공격6
        RapidSlash3Energy = 512, // 질풍 베기 3 에너지
        RapidSlash4Attack1 = 513, // 질풍 베기 4 공격1
        RapidSlash5Flare = 514, // 질풍 베기 5 플레어

        /// <summary>
        /// This run covers 515 to 540. It mixes FlyingSword, AirSlash, ChainSickle and other names;
        /// their fire and projectile members are again not always adjacent, as with FlyingSwordFire
        /// 515 and FlyingSwordProjectile 521.
        /// </summary>
        FlyingSwordFire = 515,
        FlyingSword3Fire = 516,
        FlyingSword5Fire = 517,
        FlyingSwordReturnFire = 518,
        FlyingSword2Bleeding = 519,
        FlyingSwordRend = 520,
        FlyingSwordProjectile = 521,
        FlyingSwordReturnProjectile = 522,
        AirSlashFire = 523,
        AirSlashProjectile = 524,
        AirSlash2Fire = 525,
        AirSlash3Fire = 526,
        AirSlash4Fire = 527,
        AirSlash4Projectile = 528,
        AirSlash5Fire = 529,
        ChainSickleAirAttack = 530,
        ChainSickleAttack1 = 531,
        ChainSickleAttack2 = 532,
        ChainSickleChargeAttack = 533,
        ChainSickleSkill = 534,
        ChainSickleSkillPulling = 535,
        DeadlyPoison = 536,
        BadGuys = 537,
        BadGuys5Explosion = 538,
        Bloodshed = 539,
        Bloodshed4 = 540,
        // 사용중인 ID
        //-----------------------------------------------------------
        // 보류
        //-----------------------------------------------------------
        Convene = 541, // 소집(제거)

        PoisonShurikenFire = 542, // 포이즌 수리검 발사
        /// <summary>
        /// 543 is the highest value in the enum; any new member needs 544 or higher to keep every
        /// value unique.
        /// </summary>
        PoisonShurikenProjectile = 543, // 포이즌 수리검 투사체
    }
}
