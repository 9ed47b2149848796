namespace ObmeRix {

    // 드롭 오브젝트
    public enum DropObjectNames {
        /// <summary>
        /// The values encode their group in the digits. Small numbers are generic drops. For
        /// treasure boxes, the box number times 10 plus the currency index gives the value: 102 ×
        /// 10 + 1 gives TreasureBox102Gem 1021.
        /// </summary>
        None = 0,

        ItemBox = 1,
        GearBox1 = 2,
        GearBox2 = 3,
        GearBox3 = 4,
        Gem = 5,
        Cheese = 6,

        /// <summary>
        /// The final digit follows the order Gem 1, Coin 2, Rose 3, Chip 4 in every treasure box
        /// group.
        /// </summary>
        TreasureBox102Gem = 1021,
        TreasureBox102Coin = 1022,
        TreasureBox102Rose = 1023,
        TreasureBox102Chip = 1024,
        TreasureBox103Gem = 1031,
        TreasureBox103Coin = 1032,
        TreasureBox103Rose = 1033,
        TreasureBox103Chip = 1034,
        TreasureBox106Gem = 1061,       // 보물상자
        TreasureBox106Coin = 1062,      // 보물상자
        TreasureBox106Rose = 1063,      // 보물상자
        TreasureBox106Chip = 1064,      // 보물상자
        TreasureBox107Gem = 1071,       // 보물상자
        TreasureBox107Coin = 1072,      // 보물상자
        TreasureBox107Rose = 1073,      // 보물상자
        TreasureBox107Chip = 1074,      // 보물상자

        TreasureBox202Gem = 2021,       // 보물상자
        TreasureBox202Coin = 2022,      // 보물상자
        TreasureBox202Rose = 2023,      // 보물상자
        TreasureBox202Chip = 2024,      // 보물상자
        TreasureBox203Gem = 2031,       // 보물상자
        TreasureBox203Coin = 2032,      // 보물상자
        TreasureBox203Rose = 2033,      // 보물상자
        TreasureBox203Chip = 2034,      // 보물상자
        TreasureBox206Gem = 2061,       // 보물상자
        TreasureBox206Coin = 2062,      // 보물상자
        TreasureBox206Rose = 2063,      // 보물상자
        TreasureBox206Chip = 2064,      // 보물상자
        TreasureBox207Gem = 2071,       // 보물상자
        TreasureBox207Coin = 2072,      // 보물상자
        TreasureBox207Rose = 2073,      // 보물상자
        TreasureBox207Chip = 2074,      // 보물상자

        // Stage 2 Gear
        RedHairRat = 2101, // 붉은 머리칼 쥐
        GreenFrog = 2102, // 초록색 개구리
        Zato = 2103, // 쥐눈이
        HammerFrog = 2104, // 망치 개구리
        ChainsawRat = 2105, // 체인쏘 쥐
        HornFrog = 2106, // 뿔개구리!
        GunRat = 2107, // 총쥐새끼
        PotionRat = 2108, // 포션쥐
        GasRat = 2109, // 화학 쥐

        // Stage 3
        RedHairRatElite = 3101, // 붉은 머리칼 쥐
        GreenFrogElite = 3102, // 초록색 개구리
        ZatoElite = 3103, // 쥐눈이
        HammerFrogElite = 3104, // 망치 개구리
        ChainsawRatElite = 3105, // 체인쏘 쥐
        HornFrogElite = 3106, // 뿔개구리!
        GunRatElite = 3107, // 총쥐새끼
        PotionRatElite = 3108, // 포션쥐
        GasRatElite = 3109, // 화학 쥐

        // Stage 4
        McGree = 4101, // 맥그리

        // Stage 5
        Ratmotan = 5101, // 랫모탄



        // Stage 2
        DeadCop = 2201,         // 데드 캅
        JumpSpider = 2202,      // 점프 스파이더
        Stinger = 2203,         // 스팅어
        Hornetis = 2204,        // 호넷티스
        AcidTank = 2205,        // 산성 탱크
        Whiplanter = 2206,      // 회초리 식물
        Hive = 2207,            // 하이브
        Runner = 2208,          // 러너 : 개구리 두더짐
        Bulk = 2209,            // 벌크
        Guile = 2210,           // 굴레
        Stalker = 2211,         // 스토커
        Bulbug = 2212,      // 벌벅
        DeathWorm = 2213,       // 데스 웜

        // Stage 3
        DeadCopElite = 3201,         // 데드 캅
        JumpSpiderElite = 3202,      // 점프 스파이더
        StingerElite = 3203,         // 스팅어
        HornetisElite = 3204,        // 호넷티스
        AcidTankElite = 3205,        // 산성 탱크
        WhiplanterElite = 3206,      // 회초리 식물
        HiveElite = 3207,            // 하이브
        RunnerElite = 3208,          // 러너 : 개구리 두더짐
        BulkElite = 3209,            // 벌크
        GuileElite = 3210,           // 굴레
        StalkerElite = 3211,         // 스토커
        BulbugElite = 3212,      // 벌벅
        DeathWormElite = 3213,       // 데스 웜

        // Stage 4
        Charlotte = 4201,       // 샬롯
        CharlotteEgg = 4202,    // 샬롯 알

        // Stage 5
        Plantos = 5201,             // 플랜토스
        PlantosPlant = 5202,        // 식물 포식기
        PlantosThicketFlower = 5203, // 넝쿨꽃

        // Stage 3
        BatBoy = 2301,              // 배트 보이
        Ghost = 2302,               // 고스트
        MissileDrone = 2303,        // 미사일 드론
        Shadow = 2304,              // 그림자
        GuardianVTEX = 2305,        // 보호자 vtex
        Buffalo = 2306,             // 버팔로

        // Stage 3
        BatBoyElite = 3301,         // 배트 보이
        GhostElite = 3302,          // 고스트
        MissileDroneElite = 3303,   // 미사일 드론
        ShadowElite = 3304,         // 그림자
        GuardianVTEXElite = 3305,   // 보호자 vtex
        BuffaloElite = 3306,        // 버팔로

        // Stage 4
        MechanicFighter = 4301,     // 기계 거인

        // Stage 5
        Cyclopes = 5302,            // 사이클롭스

        // Stage 4
        RifleMan = 2401, // 스탭
        GatlingMan = 2402, // 돌격병
        DiveDrone = 2404, // 다이브 드론
        Lightsaber = 2405, // 강력한 장검 보유자
        Templer = 2406, // 템플러

        // Stage 4
        RifleManElite = 3401, // 스탭
        GatlingManElite = 3402, // 돌격병
        DiveDroneElite = 3404, // 다이브 드론
        LightsaberElite = 3405, // 강력한 장검 보유자
        TemplerElite = 3406, // 템플러

        // Stage 4
        Electra = 4401, // 각성한 전기의 신


        // Stage 5
        ElectraDrone = 4402,    // 일렉트라 드론
        Panus = 5401,           // 파누스
        PanusOD = 5402,         // 파누스 시간 초과
        Uranos = 5403,          // 우라노스

        // 8-02 추가
        DroneNo0 = 6000,
        DroneNo1 = 6001,        // 강화 조각
        DroneNo2 = 6002,        // 정화제
        DroneNo3 = 6003,        // 강화 포인트
        DroneNo4 = 6004,        // 프리미엄 기어 상자
        DroneNo5 = 6005,        // 기본 기어
        DroneNo6 = 6006,        // 에너지
        DroneNo7 = 6007,        // 체력 갈증
        DroneNo8 = 6008,        // 완벽한 기어
        DroneNo9 = 6009,        // 추가 기어
        DroneNo10 = 6010,       // 최고의 능력

        ThunderStorm = 7001, // 스톰

        // 튜토리얼
        TutorialRifleMan = 12401, // 스탭
        TutorialLightsaber = 12405, // 강력한 장검 보유자
    }

}
