namespace ObmeRix
{
    /// <summary>
    /// 기어 TID 정보
    /// </summary>
    public enum GearNames : byte
    {
        /// <summary>
        /// GearNames is stored as a byte, so every TID must stay within 0 to 255; None at 0 is the
        /// empty or default gear.
        /// </summary>
        None = 0,

        /// <summary>
        /// 노멀 다이얼 버튼 Normal Dial Button
        /// </summary>
        ActionButton = 1,

        /// <summary>
        /// 주변기기 계산기
        /// </summary>
        Calculator = 2,

        /// <summary>
        /// 금고
        /// </summary>
        Safe = 3,

        /// <summary>
        /// 구라셀
        /// </summary>
        Guracell = 4,

        /// <summary>
        /// 하마라이터
        /// </summary>
        HippoLighter = 5,

        /// <summary>
        /// 얼음조각 아이스큐브 아이스코어
        /// </summary>
        IceCubes = 6,

        /// <summary>
        /// 곰돌이 모자
        /// </summary>
        TeddyBearHat = 7,

        /// <summary>
        /// 총기장비 : 조준경
        /// </summary>
        GunScope = 8,

        /// <summary>
        /// 바늘
        /// </summary>
        Dart = 9,

        /// <summary>
        /// 전투 스카우터
        /// </summary>
        CombatScouter = 10,

        /// <summary>
        /// 보석함
        /// </summary>
        JewelyBox = 11,

        /// <summary>
        /// 대인기뢰
        /// </summary>
        AntiPersonnelMines = 12,

        /// <summary>
        /// 쇠사슬 - > 전선
        /// </summary>
        ElectricWire = 13,

        /// <summary>
        /// 망각의 눈꽃
        /// </summary>
        Snowflake = 14,

        /// <summary>
        /// 엑스트라 성냥
        /// </summary>
        Matches = 15,

        /// <summary>
        /// 철탄
        /// </summary>
        IronBullet = 16,

        /// <summary>
        /// 대용량 탄창
        /// </summary>
        LargeCapacityMagazine = 17,

        /// <summary>
        /// 별 배지 > 별 장식
        /// </summary>
        StarBadge = 18,

        /// <summary>
        /// 새일
        /// </summary>
        Razor = 19,

        /// <summary>
        /// 면장갑
        /// </summary>
        CottonGloves = 20,

        /// <summary>
        /// 태양열판
        /// </summary>
        SolarPanel = 21,

        /// <summary>
        /// 낡은 운동화 > 첨단메쉬슈즈
        /// </summary>
        OldSneakers = 22,

        /// <summary>
        /// 나무방패
        /// </summary>
        WoodenShield = 23,

        /// <summary>
        /// 장난감 망치 > 선구자의 무기
        /// </summary>
        ToyHammer = 24,

        /// <summary>
        /// 천체 망원경
        /// </summary>
        Telescope = 25,

        /// <summary>
        /// 일반쥐
        /// </summary>
        Grip = 26,

        /// <summary>
        /// 챔피언 벨트
        /// </summary>
        ChampionBelt = 27,

        /// <summary>
        /// 힘줄
        /// </summary>
        Glove = 28,

        /// <summary>
        /// 성정석 증폭기 엘리멘트
        /// </summary>
        ElementAmplifier = 29,

        /// <summary>
        /// 안젤라의 지갑
        /// </summary>
        AngelasWallet = 30,

        /// <summary>
        /// 엘붕어
        /// </summary>
        LBlock = 31,

        /// <summary>
        /// 맥스의 담배
        /// </summary>
        MaxsCigarette = 32,

        /// <summary>
        /// 쇠사슬
        /// </summary>
        IronChain = 33,

        /// <summary>
        /// 타임밤
        /// </summary>
        timebomb = 34,

        /// <summary>
        /// 낡은 십자가
        /// </summary>
        OldCross = 35,

        /// <summary>
        /// 과열된 망치
        /// </summary>
        HeatedHammer = 36,

        /// <summary>
        /// 스케이트
        /// </summary>
        RollerSkate = 37,

        /// <summary>
        /// 타격기 : 펀칭 머신
        /// </summary>
        PunchingMachine = 38,

        /// <summary>
        /// 전정가위
        /// </summary>
        Cleaver = 39,

        /// <summary>
        /// 기름통
        /// </summary>
        GasCan = 40,

        /// <summary>
        /// 아이스크림
        /// </summary>
        IceCream = 41,

        /// <summary>
        /// 파워팩
        /// </summary>
        HighspeedCharger = 42,

        /// <summary>
        /// 근접 이펙트
        /// </summary>
        HeatedClub = 43,

        /// <summary>
        /// 치즈
        /// </summary>
        Cheese = 44,

        /// <summary>
        /// 번개 막대
        /// </summary>
        LightningRod = 45,

        /// <summary>
        /// 티타늄 탄창
        /// </summary>
        TitaniumBullet = 46,

        /// <summary>
        /// 카타나 날끝 > 팔라듐 카타나
        /// </summary>
        KatanaBlade = 47,

        /// <summary>
        /// 강화한 쥐
        /// </summary>
        ReinforcedGrip = 48,

        /// <summary>
        /// 강화된 검은 띠
        /// </summary>
        ReinforcedChampionBelt = 49,

        /// <summary>
        /// 검의 칼날
        /// </summary>
        MagicSword = 50,

        /// <summary>
        /// 얼음 뾰족뾰족
        /// </summary>
        IcePick = 51,

        /// <summary>
        /// 독버섯
        /// </summary>
        PoisonousMushroom = 52,

        /// <summary>
        /// 에너지 주사기 > 백신 관
        /// </summary>
        Syringe = 53,

        /// <summary>
        /// 엑셀 2.0
        /// </summary>
        Zdrive = 54,

        /// <summary>
        /// 만능 카드
        /// </summary>
        Magiccard = 55,

        /// <summary>
        /// 지원방식 선인장
        /// </summary>
        Cactus = 56,

        /// <summary>
        /// 감기약
        /// </summary>
        Hylenol = 57,

        /// <summary>
        /// 창조의 헬멧 > 힘의 투구
        /// </summary>
        BikeHelmet = 58,

        /// <summary>
        /// 창조의 목도리
        /// </summary>
        GoldenGrip = 59,

        /// <summary>
        /// 창조의 벨트
        /// </summary>
        GoldenChampionBelt = 60,

        /// <summary>
        /// 성냥팔이 소녀
        /// </summary>
        Candle = 61,

        /// <summary>
        /// 복싱부스터 복싱 글러브
        /// </summary>
        BoxingGloves = 62,

        /// <summary>
        /// 메카닉 해머
        /// </summary>
        Mechanichammer = 63,

        /// <summary>
        /// 정전기 증폭 전류
        /// </summary>
        ElectricBooster = 64,

        /// <summary>
        /// 화염 증폭 전류
        /// </summary>
        IgnitionBooster = 65,

        /// <summary>
        /// 빙결 증폭 전류
        /// </summary>
        FrozenBooster = 66,

        /// <summary>
        /// 감염된 식칼
        /// </summary>
        InfectedCleaver = 67,

        /// <summary>
        /// 붉은 띠
        /// </summary>
        RedBand = 68,

        /// <summary>
        /// 세상에 없는 증폭 전류
        /// </summary>
        VegaBooster = 69,

        /// <summary>
        /// 고고학 해골상자
        /// </summary>
        SkullBox = 70,

        /// <summary>
        /// 곰발톱
        /// </summary>
        BearClaw = 71,

        /// <summary>
        /// 부두 인형
        /// </summary>
        VoodooDoll = 72,

        /// <summary>
        /// 자동기어
        /// </summary>
        AutoGear = 73,

        /// <summary>
        /// 붕대
        /// </summary>
        Bandage = 74,

        /// <summary>
        /// 매운 소스
        /// </summary>
        SpicySauce = 75,

        /// <summary>
        /// 각성의 앰플
        /// </summary>
        AwakeningAmpoule = 76,

        /// <summary>
        /// 고문 도구
        /// </summary>
        IronMaiden = 77,

        /// <summary>
        /// 에너지 베리어
        /// </summary>
        EnergyBarrier = 78,

        /// <summary>
        /// 태엽기어
        /// </summary>
        GigaDrill = 79
    }
}
