namespace ObmeRix {

    // 강화 리스트
    public enum EnhanceNames {
        None = 0,

        #region ChainsawWeaponNames

        /// <summary>
        /// YY is the upgrade's slot within its weapon. Under the same 10_01 prefix, chainsaw
        /// upgrades use slots 11–15 and 18–20, with no 16 or 17.
        /// </summary>
        ChainGrinder = 10_01_1101,          // 체인 분쇄기
        ChainGrinder2 = 10_01_1102,         // 체인 분쇄기
        ChainGrinder3 = 10_01_1103,         // 체인 분쇄기
        ChainGrinder4 = 10_01_1104,         // 체인 분쇄기
        ChainGrinder5 = 10_01_1105,         // 체인 분쇄기

        ChainRake = 10_01_1201,             // 격쇄
        ChainRake2 = 10_01_1202,            // 격쇄
        ChainRake3 = 10_01_1203,            // 격쇄
        ChainRake4 = 10_01_1204,            // 격쇄
        ChainRake5 = 10_01_1205,            // 격쇄

        TopBlade = 10_01_1301,              // 탑 블레이드
        TopBlade2 = 10_01_1302,             // 탑 블레이드
        TopBlade3 = 10_01_1303,             // 탑 블레이드
        TopBlade4 = 10_01_1304,             // 탑 블레이드
        TopBlade5 = 10_01_1305,             // 탑 블레이드

        ChainCombo = 10_01_1401,            // 체인 콤보
        ChainCombo2 = 10_01_1402,           // 체인 콤보
        ChainCombo3 = 10_01_1403,           // 체인 콤보
        ChainCombo4 = 10_01_1404,           // 체인 콤보
        ChainCombo5 = 10_01_1405,           // 체인 콤보

        WindFury = 10_01_1501,              // 윈드 퓨리
        WindFury2 = 10_01_1502,             // 윈드 퓨리
        WindFury3 = 10_01_1503,             // 윈드 퓨리
        WindFury4 = 10_01_1504,             // 윈드 퓨리
        WindFury5 = 10_01_1505,             // 윈드 퓨리

        PiercingWave = 10_01_1801,          // 관통파
        PiercingWave2 = 10_01_1802,         // 관통파
        PiercingWave3 = 10_01_1803,         // 관통파
        PiercingWave4 = 10_01_1804,         // 관통파
        PiercingWave5 = 10_01_1805,         // 관통파

        Riptide = 10_01_1901,               // 역류
        Riptide2 = 10_01_1902,              // 역류
        Riptide3 = 10_01_1903,              // 역류
        Riptide4 = 10_01_1904,              // 역류
        Riptide5 = 10_01_1905,              // 역류

        SpinBlade = 10_01_2001,             // 회전 베기
        SpinBlade2 = 10_01_2002,            // 회전 베기
        SpinBlade3 = 10_01_2003,            // 회전 베기
        SpinBlade4 = 10_01_2004,            // 회전 베기
        SpinBlade5 = 10_01_2005,            // 회전 베기

        #endregion

        #region AxeWeaponNames

        /// <summary>
        /// Axe upgrades continue the same 10_01 prefix with slots 21–28, so the middle group is not
        /// unique to one weapon.
        /// </summary>
        HeatingAxe = 10_01_2101,            // 열기의 도끼
        HeatingAxe2 = 10_01_2102,           // 열기의 도끼
        HeatingAxe3 = 10_01_2103,           // 열기의 도끼
        HeatingAxe4 = 10_01_2104,           // 열기의 도끼
        HeatingAxe5 = 10_01_2105,           // 열기의 도끼

        HitExplosion = 10_01_2201,          // 적중 폭발
        HitExplosion2 = 10_01_2202,         // 적중 폭발
        HitExplosion3 = 10_01_2203,         // 적중 폭발
        HitExplosion4 = 10_01_2204,         // 적중 폭발
        HitExplosion5 = 10_01_2205,         // 적중 폭발

        SpinDisc = 10_01_2301,              // 소용돌이 원반
        SpinDisc2 = 10_01_2302,             // 소용돌이 원반
        SpinDisc3 = 10_01_2303,             // 소용돌이 원반
        SpinDisc4 = 10_01_2304,             // 소용돌이 원반
        SpinDisc5 = 10_01_2305,             // 소용돌이 원반

        SpinAxeDash = 10_01_2401,           // 도끼 돌진
        SpinAxeDash2 = 10_01_2402,          // 도끼 돌진
        SpinAxeDash3 = 10_01_2403,          // 도끼 돌진
        SpinAxeDash4 = 10_01_2404,          // 도끼 돌진
        SpinAxeDash5 = 10_01_2405,          // 도끼 돌진

        PowerWave = 10_01_2501,             // 강력한 참격
        PowerWave2 = 10_01_2502,            // 강력한 참격
        PowerWave3 = 10_01_2503,            // 강력한 참격
        PowerWave4 = 10_01_2504,            // 강력한 참격
        PowerWave5 = 10_01_2505,            // 강력한 참격

        PhantomAxe = 10_01_2601,            // 환상 도끼
        PhantomAxe2 = 10_01_2602,           // 환상 도끼
        PhantomAxe3 = 10_01_2603,           // 환상 도끼
        PhantomAxe4 = 10_01_2604,           // 환상 도끼
        PhantomAxe5 = 10_01_2605,           // 환상 도끼

        BoomerangAxe = 10_01_2701,          // 부메랑 도끼
        BoomerangAxe2 = 10_01_2702,         // 부메랑 도끼
        BoomerangAxe3 = 10_01_2703,         // 부메랑 도끼
        BoomerangAxe4 = 10_01_2704,         // 부메랑 도끼
        BoomerangAxe5 = 10_01_2705,         // 부메랑 도끼

        Whirlwind = 10_01_2801,             // 선풍
        Whirlwind2 = 10_01_2802,            // 선풍
        Whirlwind3 = 10_01_2803,            // 선풍
        Whirlwind4 = 10_01_2804,            // 선풍
        Whirlwind5 = 10_01_2805,            // 선풍

        #endregion

        #region GunPodWeaponNames

        /// <summary>
        /// Gun upgrades also stay under 10_01, using slots 31–40.
        /// </summary>
        Marking = 10_01_3101,               // 마킹 탄환
        Marking2 = 10_01_3102,              // 마킹 탄환
        Marking3 = 10_01_3103,              // 마킹 탄환
        Marking4 = 10_01_3104,              // 마킹 탄환
        Marking5 = 10_01_3105,              // 마킹 탄환

        BondageBullet = 10_01_3201,         // 속박 탄환
        BondageBullet2 = 10_01_3202,        // 속박 탄환
        BondageBullet3 = 10_01_3203,        // 속박 탄환
        BondageBullet4 = 10_01_3204,        // 속박 탄환
        BondageBullet5 = 10_01_3205,        // 속박 탄환

        SniperAmmo = 10_01_3301,            // 저격 탄환
        SniperAmmo2 = 10_01_3302,           // 저격 탄환
        SniperAmmo3 = 10_01_3303,           // 저격 탄환
        SniperAmmo4 = 10_01_3304,           // 저격 탄환
        SniperAmmo5 = 10_01_3305,           // 저격 탄환

        DiffusionFiring = 10_01_3401,       // 확산 사격
        DiffusionFiring2 = 10_01_3402,      // 확산 사격
        DiffusionFiring3 = 10_01_3403,      // 확산 사격
        DiffusionFiring4 = 10_01_3404,      // 확산 사격
        DiffusionFiring5 = 10_01_3405,      // 확산 사격

        PierceShoot = 10_01_3501,           // 관통 사격
        PierceShoot2 = 10_01_3502,          // 관통 사격
        PierceShoot3 = 10_01_3503,          // 관통 사격
        PierceShoot4 = 10_01_3504,          // 관통 사격
        PierceShoot5 = 10_01_3505,          // 관통 사격

        VolleyOfShots = 10_01_3601,         // 일제 사격
        VolleyOfShots2 = 10_01_3602,        // 일제 사격
        VolleyOfShots3 = 10_01_3603,        // 일제 사격
        VolleyOfShots4 = 10_01_3604,        // 일제 사격
        VolleyOfShots5 = 10_01_3605,        // 일제 사격

        PlasmaCannon = 10_01_3701,          // 플라즈마 캐논
        PlasmaCannon2 = 10_01_3702,         // 플라즈마 캐논
        PlasmaCannon3 = 10_01_3703,         // 플라즈마 캐논
        PlasmaCannon4 = 10_01_3704,         // 플라즈마 캐논
        PlasmaCannon5 = 10_01_3705,         // 플라즈마 캐논

        ChaseBullet = 10_01_3801,           // 추적 탄환
        ChaseBullet2 = 10_01_3802,          // 추적 탄환
        ChaseBullet3 = 10_01_3803,          // 추적 탄환
        ChaseBullet4 = 10_01_3804,          // 추적 탄환
        ChaseBullet5 = 10_01_3805,          // 추적 탄환

        MineShot = 10_01_3901,              // 지뢰 사격
        MineShot2 = 10_01_3902,             // 지뢰 사격
        MineShot3 = 10_01_3903,             // 지뢰 사격
        MineShot4 = 10_01_3904,             // 지뢰 사격
        MineShot5 = 10_01_3905,             // 지뢰 사격

        StraightRocket = 10_01_4001,        // 직선 로켓
        StraightRocket2 = 10_01_4002,       // 직선 로켓
        StraightRocket3 = 10_01_4003,       // 직선 로켓
        StraightRocket4 = 10_01_4004,       // 직선 로켓
        StraightRocket5 = 10_01_4005,       // 직선 로켓

        #endregion

        #region BladeWeaponNames

        /// <summary>
        /// Blade upgrades switch to the 10_02 prefix and start the slot numbers again at 11.
        /// </summary>
        GaleBlade = 10_02_1101,             // 질풍 베기
        GaleBlade2 = 10_02_1102,            // 질풍 베기
        GaleBlade3 = 10_02_1103,            // 질풍 베기
        GaleBlade4 = 10_02_1104,            // 질풍 베기
        GaleBlade5 = 10_02_1105,            // 질풍 베기

        ShadowGust = 10_02_1201,            // 그림자 돌풍
        ShadowGust2 = 10_02_1202,           // 그림자 돌풍
        ShadowGust3 = 10_02_1203,           // 그림자 돌풍
        ShadowGust4 = 10_02_1204,           // 그림자 돌풍
        ShadowGust5 = 10_02_1205,           // 그림자 돌풍

        Flash = 10_02_1301,                 // 섬광
        Flash2 = 10_02_1302,                // 섬광
        Flash3 = 10_02_1303,                // 섬광
        Flash4 = 10_02_1304,                // 섬광
        Flash5 = 10_02_1305,                // 섬광

        AuraBlade = 10_02_1401,             // 검기
        AuraBlade2 = 10_02_1402,            // 검기
        AuraBlade3 = 10_02_1403,            // 검기
        AuraBlade4 = 10_02_1404,            // 검기
        AuraBlade5 = 10_02_1405,            // 검기

        Shatter = 10_02_1501,               // 파쇄
        Shatter2 = 10_02_1502,              // 파쇄
        Shatter3 = 10_02_1503,              // 파쇄
        Shatter4 = 10_02_1504,              // 파쇄
        Shatter5 = 10_02_1505,              // 파쇄

        Odachi = 10_02_1601,                // 오다치
        Odachi2 = 10_02_1602,               // 오다치
        Odachi3 = 10_02_1603,               // 오다치
        Odachi4 = 10_02_1604,               // 오다치
        Odachi5 = 10_02_1605,               // 오다치

        RapidSlash = 10_02_1701,           // 재빠르게 칼을 휘두름
        RapidSlash2 = 10_02_1702,          // 재빠르게 칼을 휘두름
        RapidSlash3 = 10_02_1703,          // 재빠르게 칼을 휘두름
        RapidSlash4 = 10_02_1704,          // 재빠르게 칼을 휘두름
        RapidSlash5 = 10_02_1705,          // 재빠르게 칼을 휘두름

        FlyingSword = 10_02_1801,           // 비검술
        FlyingSword2 = 10_02_1802,          // 비검술
        FlyingSword3 = 10_02_1803,          // 비검술
        FlyingSword4 = 10_02_1804,          // 비검술
        FlyingSword5 = 10_02_1805,          // 비검술

        Airslash = 10_02_1901,              // 에어슬래시
        Airslash2 = 10_02_1902,             // 에어슬래시
        Airslash3 = 10_02_1903,             // 에어슬래시
        Airslash4 = 10_02_1904,             // 에어슬래시
        Airslash5 = 10_02_1905,             // 에어슬래시

        #endregion

        #region KatanaWeaponNames

        /// <summary>
        /// Katana upgrades use the 10_03 prefix with slots 11–18.
        /// </summary>
        MasterPoisoner = 10_03_1101,        // 마스터 포이즈너
        MasterPoisoner2 = 10_03_1102,       // 마스터 포이즈너
        MasterPoisoner3 = 10_03_1103,       // 마스터 포이즈너
        MasterPoisoner4 = 10_03_1104,       // 마스터 포이즈너
        MasterPoisoner5 = 10_03_1105,       // 마스터 포이즈너

        BadGuys = 10_03_1201,               // 악당패들
        BadGuys2 = 10_03_1202,              // 악당패들
        BadGuys3 = 10_03_1203,              // 악당패들
        BadGuys4 = 10_03_1204,              // 악당패들
        BadGuys5 = 10_03_1205,              // 악당패들

        Avatar = 10_03_1301,                // 아바타 닌자
        Avatar2 = 10_03_1302,               // 아바타 닌자
        Avatar3 = 10_03_1303,               // 아바타 닌자
        Avatar4 = 10_03_1304,               // 아바타 닌자
        Avatar5 = 10_03_1305,               // 아바타 닌자

        Bloodshed = 10_03_1401,             // 참격
        Bloodshed2 = 10_03_1402,            // 참격
        Bloodshed3 = 10_03_1403,            // 참격
        Bloodshed4 = 10_03_1404,            // 참격
        Bloodshed5 = 10_03_1405,            // 참격

        Convene = 10_03_1501,               // 〈톈 스페셜〉(폼 폼 폼 폼)
        Convene2 = 10_03_1502,              // 〈톈스페셜〉(폼 폼 폼 폼)
        Convene3 = 10_03_1503,              // 〈톈 스페셜〉(폼 폼 폼 폼)
        Convene4 = 10_03_1504,              // 〈톈 스페셜〉(폼 폼 폼 폼)
        Convene5 = 10_03_1505,              // 〈톈 스페셜〉(폼 폼 폼 폼)

        PoisonShuriken = 10_03_1601,        // 맹독 수리검
        PoisonShuriken2 = 10_03_1602,       // 맹독 수리검
        PoisonShuriken3 = 10_03_1603,       // 맹독 수리검
        PoisonShuriken4 = 10_03_1604,       // 맹독 수리검
        PoisonShuriken5 = 10_03_1605,       // 맹독 수리검

        GrapplingHook = 10_03_1701,         // 연계
        GrapplingHook2 = 10_03_1702,        // 연계
        GrapplingHook3 = 10_03_1703,        // 연계
        GrapplingHook4 = 10_03_1704,        // 연계
        GrapplingHook5 = 10_03_1705,        // 연계

        Bladedance = 10_03_1801,            // 칼춤
        Bladedance2 = 10_03_1802,           // 칼춤
        Bladedance3 = 10_03_1803,           // 칼춤
        Bladedance4 = 10_03_1804,           // 칼춤
        Bladedance5 = 10_03_1805,           // 칼춤

        #endregion

        #region Jenny

        /// <summary>
        /// These Jenny entries share the 10_03 prefix and take slot 19, right after Bladedance. Any
        /// new katana upgrade must skip slot 19 to avoid a clash.
        /// </summary>
        JennyEnhance9_1 = 10_03_1901,       // 방패 인양
        JennyEnhance9_2 = 10_03_1902,       // 방패 인양
        JennyEnhance9_3 = 10_03_1903,       // 방패 인양
        JennyEnhance9_4 = 10_03_1904,       // 방패 인양
        JennyEnhance9_5 = 10_03_1905,       // 방패 인양

        #endregion
    }
}
