namespace ObmeRix
{
    /// <summary>
    /// Passive 이름 정의
    /// </summary>
    public enum PassiveNames : byte
    {
        /// <summary>
        /// PassiveNames is stored as a byte, so every value must stay within 0 to 255, and 232 is
        /// already used. Unity serializes enum fields as their number, so changing an existing
        /// value remaps saved data.
        /// </summary>
        None = 0,

        /// <summary>
        /// These are explicit numbers. Insert new entries only at unused values and never renumber
        /// existing ones.
        /// </summary>
        PlayerDashAttack = 1,
        Energized = 2,
        Jolt = 3,
        Zealous = 4,
        Snatch = 5,
        Absorb = 6,
        Vampire = 7,
        RockSolid = 8,
        Evasion = 9,
        FirstAid = 10,
        Conditioning = 11,
        BattleStance = 12,
        Predator = 13,
        Humility = 14,
        FinancialStrength = 15,

        // 엘리트 보상
        EnergyLeechingParry = 16,       // Parry MP Recover x2 (에너지 수급 패링)
        EliteCorpsesExplosion = 17,
        EliteMinefield = 18,
        EliteDeathDefiance = 19,
        EliteElectricShock = 20,

        // Sword
        CriticalChain = 21,
        EnergySteal = 22,
        AcceleratedCharge = 23,

        // Gun
        BrutalShooting = 24,

        // Blade
        Chasing = 25,
        Cleave = 26,
        CleaveCancel = 27,

        // Axe
        ClarityOfMind = 28,
        Haste = 29,
        ChainGrinder = 30,
        ChainGrinder3BladeRift = 31,
        ChainRake = 32,
        TopBlade = 33,
        TopBlade3BladeShards = 34,
        TopBlade4BladeRift = 35,
        TopBlade5Barrier = 36,
        ChainCombo5 = 37,
        PiercingWave = 38,
        PiercingWave4Airborn = 39,
        Riptide5BladeShards = 40,
        SpinBlade = 41,
        HeatingAxe = 42,
        HeatingAxe3 = 43,
        HeatingAxe4 = 44,
        HitExplosion = 45,
        HitExplosion3 = 46,
        HitExplosion4 = 47,
        HitExplosion5 = 48,
        PowerWave = 49,
        PowerWave3 = 50,
        SpinDisc = 51,
        SpinDisc3Return = 52,
        SpinDisc4Additional = 53,
        SpinDisc5Additional = 54,
        SpinAxeDash = 55,
        SpinAxeDashTarget = 56,
        SpinAxeDash3Target = 57,
        SpinAxeDash5 = 58,
        PhantomAxe2 = 59,
        PhantomAxe3 = 60,
        PhantomAxe4 = 61,
        PhantomAxe5 = 62,
        BoomerangAxe = 63,
        BoomerangAxe2 = 64,
        Whirlwind = 65,
        Whirlwind2 = 66,
        Whirlwind3 = 67,
        Whirlwind4 = 68,
        Whirlwind5 = 69,

        // Gun - Sniper
        Marking = 70,
        Marking2ManaRecovery = 71,
        Marking3Explosion = 72,
        Marking4Heal = 73,
        Marking5Diffusion = 74,
        ReinforcedMarking2ManaRecovery = 75,
        ReinforcedMarking3Explosion = 76,
        ReinforcedMarking4Heal = 77,

        // Gun - Gunman
        BondageBullet = 78,
        BondageBullet2Diffusion = 79,
        BondageBullet4Dot = 80,
        SniperAmmo = 81,
        SniperAmmo3Bleeding = 82,
        SniperAmmo5Stun = 83,

        // Gun - Dual Gun
        DiffusionFiring = 84,
        DiffusionFiring3Stack = 85,

        /// <summary>
        /// This entry sits in the Dual Gun block with no heading of its own, and it keeps its value
        /// 86 there.
        /// </summary>
        PierceShoot4Knockback = 86,

        // Gun - Rifle
        PlasmaCannon = 87,
        ChaseBullet = 88,
        ChaseBullet4Stun = 89,
        ChaseBullet5Another = 90,
        MineShot = 91,
        MineShot5Stun = 92,
        StraightRocket = 93,
        StraightRocket3Stun = 94,

        // Katana Skill
        KatanaSkill = 95,
        GaleBladeStack = 96,        // 모서리 차기
        GaleBladeDash = 97,         // 대시 돌진, Dash
        GaleBlade2Dash = 98,        // 돌진 후 공진 간격 1초 감소
        GaleBlade3AttackSpeed = 99, // 돌진 후 공진 피해 면역
        /// <summary>
        /// The %% in this comment is shown as written, and the comment does not give the
        /// percentage.
        /// </summary>
        GaleBlade4 = 100,           // 공진 지속시간 %%0 증가
        GaleBlade5 = 101,           // 돌진 시 에너지 획득, 적중시 돌진 쿨타임 초기화
        ShadowGust = 102,           // 바람 베기
        ShadowGust2 = 103,          // 칼질 횟수 2 증가
        ShadowGust3 = 104,          // 투사체 추가 발사
        ShadowGust4 = 105,          // 투사체가 강화
        ShadowGust5 = 106,          // 투사체가 적에게 맞으면, 공진 효과를 얻음
        Flash = 107,                // 섬광
        FlashAttack = 108,          // 섬광 베기
        FlashAttack2 = 109,         // 섬광 베기 때 폭발 추가
        Flash3 = 110,               // 섬광 대시 쿨타임 2초 감소
        FlashAttack4 = 111,         // 섬광 베기에 명중하면 대시 쿨다운 초기화
        Flash5 = 112,               // 섬광 대시 쿨타임 3초 추가 감소
        AuraBladeBuff = 113,        // 아우라 블레이드 발동
        AuraBladeFire = 114,        // 아우라 블레이드 발사
        AuraBlade2Debuff = 115,     // 아우라 블레이드에 적중 시, 쇠약
        AuraBlade3FV = 116,         // 아우라 블레이드 대범위 베기
        AuraBlade4Stun = 117,       // 스턴 추가
        AuraBlade5StunDamage = 118, // 스턴 적중 시 피해량 증가
        ShatterReady = 119,         // 필살, 계산법
        ShatterSkillDamage = 120,   // 계산법에 스킬 추가 피해 계수 적용
        Shatter2Energy = 121,       // 계산법 적중 시, 에너지 획득
        Shatter3MissingHealthDamage = 122, // 잃은 체력 비례 증가, 기존은 데미지 비례
        Shatter4Heal = 123,         // 스킬 적중 시, 에너지 시전자 회복
        Shatter5Ready = 124,        // 마나 70 소모, 계산법 강화
        Shatter5SkillDamage = 125,  // 잃은 체력 피해 적용
        Shatter5Energy = 126,       // 강화 시 적중 효과 2배
        Shatter5MissingHealthDamage = 127, // 여러 명을 베는 중 빈사 상태 시 즉사 피해 / 명치 베기 / 
        Shatter5Heal = 128,         // 체력 비율 대체
        Odachi = 129,               // 오다치
        Odachi2SkillDamage = 130,   // 오다치23쿨타임감소
        Odachi2Stack = 131,         // 오다치에 공격 적중 시 신의 힘 스택을 중첩합니다
        Odachi3ManaRecovery = 132,  // 오다치 마나 회복
        Odachi4Weakness = 133,      // 오다치 약점 구간
        Odachi5Stack = 134,         // 센터 차기 총 중첩량
        Odachi5SkillDamage = 135,   // 하단 차기 피해 증가
        Odachi5ManaRecovery = 136,  // 마나 회복
        Odachi5Weakness = 137,      // 약점 공격으로 바닥에 충돌 후 일정 시간 이동할 수 없었겠어요 주변 적 1명을 잡고 있다가 맞으면 적이 연쇄적으로 감소
        RapidSlash = 138,           // 잡고 대검격 시작
        RapidSlashCooldown = 139,   // 대검격 쿨타임 추가 발동
        RapidSlash2 = 140,          // 2타 추가
        RapidSlash3 = 141,          // 2타 강화
        RapidSlash4 = 142,          // 적 처치 시 체력 회복
        RapidSlash5 = 143,          // 3타 적 처치 시 마나 획득
        FlyingSword = 144,          // 비검, 잡은 사람이 2명 이상일 경우 2명 이상을 비검으로 보냅니다
        FlyingSwordFire = 145,      // 비검의 공격 후 불타올라 주변에 불꽃 생성
        FlyingSword2 = 146,         // 비검을 위로 떠올립니다.
        FlyingSword3 = 147,         // 기존의 비검은 5 간격으로 돌아옵니다
        FlyingSword4 = 148,         // 대검격 소모 마나 감소
        FlyingSword5 = 149,         // 5마리 강화
        Airslash = 150,             // 에어슬래시
        Airslash2 = 151,            // 체인에 걸린 적에게 에어슬래시를 쓰면 잡아둔 적에게 추가 공격이 시작됩니다
        Airslash3 = 152,            // 적 처치 시 쿨타임 초기화
        Airslash4 = 153,            // 다음 3회 공격 강화
        Airslash5 = 154,            // 잡기 기능 제거, 먹힐 때 적에게 확률로 빈사 상태 부여, 빈사 상태의 적은 에어슬래시 처치 가능
        MasterPoisoner = 155,       // 맹독 다종의 공격 명중 시 효과가 2배가 됩니다
        MasterPoisoner3 = 156,      // 처치 시 지속 시간 초기화
        MasterPoisoner5 = 157,      // 표적에게 명중 시 명중한 적이 중독일 때 새 표적에게 표적을 옮기고, 아닐 경우 잠시 마비시킵니다
        BadGuys = 158,              // 뚫어지는 마나 소모, 파괴 및 폭파
        BadGuys5Explosion = 159,    // 폭파가 끝나면, 반경 A 내의 모든 적에게 B%의 손실 체력 비례 피해를 입힙니다.
        Bloodshed = 160,            // 횡스킬 피를 마시는 마검
        Bloodshed4 = 161,           // 출혈 피해 2배
        Convene = 162,              // 소집, 즉시 창조
        PoisonShuriken = 163,       // 독 뿌리기, Q
        ElectricWeapon = 164,       // 전기 무기, 기본스킬
        ElectricThunder = 165,      // 2연속 전뢰
        ElectricDashAttack = 166,   // 강화 베기
        ElectricDischargeDash = 167, // 방전 돌진
        ElectricShockGrenade = 168, // 전뢰 수류탄
        ElectricRevenge = 169,      // 전기 재사용 대기시간 초기화
        ElectronicCannon = 170,     // 천둥의 포
        ElectronicCannonCCDamage = 171, // 천둥의 포 해제기
        ElectricTargetThunder = 172, // 연쇄 전뢰
        ElectricThunderStorm = 173, // 뇌격 풍차
        IgnitionWeapon = 174,       // 발화
        IgnitionFlameThrower = 175, // 화염 방사기 W
        IgnitionDashAttack = 176,   // 강화 베기
        IgnitionBlaze = 177,        // 기염. 강화 중 제한 시간이 만료되지 전에 강화를 취소하면 충전된 강화 에너지를 모두 소비해 화염 지대를 생성합니다.
        IgnitionFlameCannon = 178,  // 화염 대포
        IgnitionGuidedFlameMissile = 179, // 유도 화염 미사일
        IgnitionGuidedFlameMissileSkill = 180, // 유도 화염 미사일 베기
        IgnitionFlareBlitz = 181,   // 홍염연격
        IgnitionEternalFlame = 182, // 예화
        FrozenWeapon = 183,         // 냉동 무기 frwp
        FrozenWeaponCritical = 184, // 냉동 무기가 주는 피해 2배 */
        FrostStormCritical = 185,   // 냉동 무기 효과가 폭풍 형태로 짙어짐 */
        FrozenDashAttackCritical = 186, // 강화 베기가 주는 피해 2배 */
        FrozenFireCritical = 187,   // 얼음 포화가 주는 냉동 피해가 120%로 증가합니다. (*임시 400%) */
        FrozenWeaponBreak = 188,    // 빙파 */
        FrozenFrostStorm = 189,     // 냉동풍차 */
        FrozenDashAttack = 190,     // 강화 베기 */
        FrozenIceShard = 191,       // 얼음 파편 */
        FrozenFrostArrow = 192,     // 서리 화살 */
        FrozenFrostSpear = 193,     // 서리 창 */
        FrostBarrier = 194,         // 빙한 장벽 */
        FrostBarrierReflect = 195,  // 한기 반사 */
        FrostBarrierBreak = 196,    // 파멸의 폭풍 */
        FrozenGlacialArrow = 197,   // 빙하의 화살 */
        FrostWeakening = 198,       // 빙결 약화 */
        FreezeExecute = 199,        // 급속 냉각 처형 */
        Frostbite = 200,            // 극한의 추위 */
        ColdCauterization = 201,    // 냉혈 굳히기 */
        Calculator = 202,           // 소각기 */
        Safe = 203,                 // 금고 */
        ActionButton = 204,         // 액션 버튼 */
        JewelyBox = 205,            // 보석함 */
        RazorBleeding = 206,        // 면도 날 (피해 공식 StackNames)
        WoodenShield = 207,         // 나무 방패 */
        HeatedClub = 208,           // 바람 뚫는 장비 (달궈진 곤봉)
        LightningRod = 209,         // 번개 방출 장비 */
        ToyHammer = 210,            // 장난감 망치 */
        PoisonousMushroom = 211,    // 독버섯 */
        Cheese = 212,               // 치즈 */
        Glove = 213,                // 장갑 */
        Syringe = 214,              // 메스 (주사기) */
        Cactus = 215,               // 선인장 */
        Hylenol = 216,              // 자이로와 베리어 장비 (타이레놀) */
        Candle = 217,               // 양초 */
        BoxingGloves = 218,         // 권투 장갑 */
        BearClaw = 219,             // 곰 발톱 */
        VoodooDoll = 220,           // 부두 인형 */
        VoodooDollGrow = 221,       // 부두인형 성장 */
        EnergyBarrier = 222,        // 에너지 보호막

        /// <summary>
        /// The drone passives take the last used values, 223 to 232. Twenty-three byte values are
        /// left for new entries.
        /// </summary>
        DroneNo1 = 223, // 세븐핏 전용
        DroneNo2 = 224, // MK-2 드론
        DroneNo3 = 225, // MK-3 드론
        DroneNo4 = 226, // 코넬 전용
        DroneNo5 = 227, // 랜덤 드론
        DroneNo6 = 228, // 어쌔신 드론
        DroneNo7 = 229, // 이블 드론
        DroneNo8 = 230, // 세븐핏 전용
        DroneNo9 = 231, // 코넬 전용
        DroneNo10 = 232, // 세븐핏 전용
    }
}
