namespace ObmeRix {

    /// <summary>
    /// Chooses which direction a force is applied in. ToAttacker and ToTarget differ in whose
    /// attack defines that direction.
    /// </summary>
    public enum FVDirections {
        None,
        Face,           // 오브젝트가 바라보는 방향
        ToAttacker,     // 히트 오브젝트가 오브젝트를 공격한 방향
        ToTarget,       // 오브젝트가 타겟을 공격한 방향
        ToDirection,    // 원하는 방향
        DirectionalInput, // 방향 입력 방향
        DirectionalX,   // 수평 방향 (오른쪽 / 왼쪽)
        Velocity,       // 속도
    }

    /// <summary>
    /// Selects whether the force is applied to the owner of the effect or to its target.
    /// </summary>
    public enum FVSubjects {
        None,
        Owner,
        Target,
    }

    /// <summary>
    /// Backed by a byte, so 255 is the limit. The highest value used is 112. Values are explicit
    /// and sequential across all the regions, so a new entry takes the next number after 112, not a
    /// slot inside its region.
    /// </summary>
    public enum FVNames : byte {
        None = 0,
        FV_SuperArmor = 1,                      // 슈퍼아머 state
        FV_PlayerExplosionKnockback = 2,        // 폭발 넉백
        FV_PlayerParrying = 3,                  // 패링

        #region Kill Cheetah

        FV_KillDash = 4,                        // 킬 대시
        FV_KillDashAttack = 5,                  // 킬 대시 종료
        FV_KillSubWeapon = 6,                   // 킬 보조무기 사용 시 밀림
        FV_KillEsperanzaSubWeapon = 7,          // 에스페란자 보조무기
        FV_KillReceiveGauntlet = 8,             // 건틀릿 받아치기 밀림
        FV_KillSubWeaponKnockback = 9,          // 보조무기 넉백
        FV_KillEsperanzaSubWeaponKnockback = 10, // 에스페란자 보조무기 넉백
        FV_KillDiveAttack = 11,                 // 킬 다이브 어택
        FV_KillDiveJump = 12,                   // 킬 다이브 점프

        #endregion

        #region Darcy

        FV_DarcyDash = 13,                      // 대시
        FV_DarcyDashAttack = 14,                // 대시 어택
        FV_DarcySubWeapon = 15,                 // 보조무기 사용 시 밀림
        /// <summary>
        /// The Jenny entries sit in the Darcy region but keep the running number sequence.
        /// </summary>
        FV_JennySubWeapon = 16,                 // 제니 보조 무기
        FV_JennyDash = 17,                      // 제니 대시

        #endregion

        #region Kill Chain Saw

        FV_KillChainsawCommand = 18,            // 체인톱 커맨드
        FV_KillChainsawPowerAttack = 19,        // 체인톱 차지 공격
        FV_KillChainsawSkill = 20,              // 체인톱 지면분쇄 스킬
        FV_KillChainsawPiercingWave = 21,       // 체인톱 관통 파동
        FV_KillChainsawPiercingLongWave = 22,   // 체인톱 관통 장파동
        FV_KillChainsawMortalStrike = 23,       // 체인톱 필살의 일격
        FV_KillChainsawTopBladeStart = 24,      // 체인톱 탑 블레이드
        FV_KillChainsawTopBlade = 25,           // 체인톱 탑 블레이드

        #endregion

        #region Kill Axe Weapon

        FV_KillAxeCommand = 26,                 // 도끼 커맨드
        FV_KillAxePowerAttack = 27,             // 도끼 차지 공격
        FV_KillAxeWhirlwind = 28,               // 도끼 선풍
        FV_KillAxeWhirlwind2 = 29,              // 도끼 선풍2
        FV_KillAxeWhirlwindPull = 30,           // 도끼 선풍에 적 당겨짐

        #endregion

        #region Kill Gun Weapon

        FV_KillGunPowerFire = 31,               // 총 차지 공격
        FV_KillGunChargeFire = 32,              // 총 차지 사격
        FV_KillGunSkillFire = 33,               // 총 스킬 사격

        FV_PierceShootKnockback = 34,           // 관통 사격 넉백

        #endregion

        #region Darcy Katana

        FV_DarcyKatanaCommand = 35,				// 카타나 커맨드
        FV_DarcyKatanaPowerAttack = 36,			// 카타나 차지 공격
        FV_DarcyChargeAttack = 37,				// 카타나 점화 공격
        FV_DarcyKatanaSkill = 38,				// 카타나 스킬

        #endregion

        #region Blade Weapon

        FV_GaleBlade = 39,                      // 질풍 베기
        FV_AuraBladeKnockback = 40,             // 검기 넉백

        FV_OdachiAttack = 41,                   // 오다치 발동
        FV_OdachiAttack3 = 42,                  // 오다치 강하게 베기

        #endregion

        #region Jenny Chainsickle Weapon

        FV_JennyChainsickleCommand = 43,        // 체인시클 커맨드
        FV_ChainSickleSkillPulling = 44,        // 체인시클 스킬 당김

        #endregion

        #region Electric

        FV_ElectricThunderStormStart = 45,      // 번개폭풍 밀림
        FV_ElectricThunderStormSmash = 46,       // 번개폭풍 강타

        #endregion

        #region Ignition

        FV_IgnitionFlareBlitz = 47,             // Flare Blitz
        FV_IgnitionFlareBlitzFinish = 48,       // Flare Blitz Finish
        FV_IgnitionFlareBlitzAirBorn = 49,      // 화염 가로지르기 공중 상태
        FV_IgnitionFlareBlitzFinishAirBorn = 50, // 화염 가로지르기 종료 공중 상태

        #endregion


        #region Monster

        /// <summary>
        /// Monster knockbacks continue the sequence from 51. The player-side entries above end at
        /// 50.
        /// </summary>
        FV_MonsterDamage = 51,                  // 몬스터 특정 - 일반 피격 
        FV_MonsterPowerDamage = 52,             // 몬스터 특정 - 강한 피격
        FV_MonsterExplosionKnockback = 53,      // 몬스터 폭발 넉백
        FV_MonsterAirbone = 54,                 // 몬스터 날아감
        FV_MonsterParryingKnockback = 55,       // 몬스터 패링 넉백

        FV_ZatoDash = 56,                       // 쥐눈이의 돌진

        FV_HammerFrogDash = 57,                 // 망치개구리 돌진
        FV_HammerFrogDashKnockback = 58,        // 망치개구리 돌진 당함

        FV_McGreeDash = 59,                     // 맥그리가 쏜 RT폭발물을 직접 밟고 뛰어오름 돌진
        FV_McGreeForceJump = 60,                // 일반적인 RT폭발물의 점프(캐릭터와 맥그리 충돌 체크 없음)
        FV_McGreeForceHighJump1 = 61,           // 맥그리가 쏜 RT폭발물의 높이뛰기(랜덤 반사 되면서 튕겨져오름)
        FV_McGreeForceHighJump2 = 62,           // 맥그리가 쏜 RT폭발물의 최대 튕겨져 오름
        FV_McGreeForceLongJump1 = 63,            // 맥그리가 쏜 RT폭발물의 멀리뛰기(랜덤 반사되면서 튕겨져오름)
        FV_McGreeForceLongJump2 = 64,            // 맥그리가 쏜 RT폭발물의 최대 멀리 뛰기
        FV_McGreeBombKnockback = 65,            // 맥그리의 폭발물 맞기

        FV_RatmotanAttackKnockback = 66,        // 랫모탄 공격 넉백

        FV_RatmotanForceJump = 67,              // 랫모탄이 플레이어에게 돌진하다가 휘둘렀던 무기에 맞았을 때
        FV_RatmotanForceJump2 = 68,             // 랫모탄이 부메랑 폭탄을 밟아서 얻은 힘
        FV_RatmotanForceJump3 = 69,             // 랫모탄이 다량의 폭탄을 밟아서 얻는 튕겨지는 힘(기본값)
        FV_RatmotanForceJump4 = 70,             // 랫모탄이 다량의 폭탄을 밟아서 얻는 튕겨지는 힘(강)
        FV_RatmotanForceJump5 = 71,             // 랫모탄이 다량의 폭탄을 밟아서 얻는 튕겨지는 힘(약)

        FV_RatmotanDash = 72,                   // 랫모탄 돌진
        FV_RatmotanDashKnockback = 73,          // 랫모탄 돌진 밀림
        FV_RatmotanBombKnockback = 74,          // 랫모탄이 폭발로 떨어진 폭탄을 밟아서 발생하는 튕겨지는 힘(기본값)

        FV_JumpSpiderForceJump1 = 75,           // 거미 폭발 넉백 1
        FV_JumpSpiderForceJump2 = 76,           // 거미 폭발 넉백 2

        FV_HornetisDash = 77,                   // 호넷티스 돌진

        FV_DeadCopDash = 78,                    // 데드캅 대시
        FV_DeadCopDashKnockback = 79,           // 데드캅 대시 맞추면서 밀림
        FV_DeadCopDashRepulsive = 80,           // 데드캅 대시 부딛혀서 밀림

        FV_WhipplanterAttackKnockback = 81,     // 회초리 식물 공격에 맞았을 시 밀림
        FV_WhipplanterAttack2Pulling = 82,      // 채찍으로 강하게 잡아당기기

        FV_BulkShockWaveKnockback = 83,         // 벌크가 이동 시 일으키는 충격파에 의한 넉백
        FV_BulkDash = 84,                       // 벌크 돌진
        FV_BulkDashKnockback = 85,              // 벌크 돌진 당함

        FV_GuileAttackKnockback = 86,           // 굴레 공격 넉백

        FV_GuileFireKnockback = 87,             // 굴레 화염 발사에 맞았을 시 넉백
        FV_GuileReturnFireKnockback = 88,       // 굴레 반사 화염에 맞았을 시 넉백

        FV_StalkerDash = 89,                    // 스토커 돌진
        FV_StalkerAttackKnockback = 90,         // 스토커 공격 넉백

        FV_CharlotteDash = 91,                  // 로베르타 돌진
        FV_CharlotteDashKnockback = 92,         // 로베르타 돌진 넉백
        FV_CharlotteDashRollback = 93,          // 로베르타 방어형태 롤백

        FV_PlantosFireVineAirborn = 94,         // 플랜토스사 (불)화염 덩굴에 의한 지면 강타
        FV_PlantosVineWhipKnockback = 95,       // 플랜토스사 덩쿨 채찍에 의한 넉백

        FV_BatBoyAttack = 96,                   // 배트보이 공격에 의한 넉백

        FV_MissileDroneAttack = 97,             // 미사일 드론 공격 밀기

        FV_BuffaloAttack = 98,                  // 버팔로 공격 넉백
        FV_BuffaloDash = 99,                    // 버팔로 돌진
        FV_BuffaloSkill = 100,                  // 버팔로 강력한 일격
        FV_BuffaloSkillKnockback = 101,         // 버팔로 강력한 일격 넉백

        FV_GatlingDash = 102,                   // 가젯
        FV_GatlingDashKnockback = 103,          // 가젯 돌진 당할 때 밀림

        FV_LightsaberDash = 104,                // 광선검 돌진

        FV_DiveDroneBombKnockback = 105,        // 다이브 드론의 폭탄 넉밸

        FV_TemplerDash = 106,                   // 템플러 돌진

        FV_ElectraDash = 107,                   // 일렉트라 돌진

        FV_PanusDash = 108,                     // 파누스 돌진
        FV_PanusDashDamage = 109,               // 파누스 돌진 데미지 맞아서 밀림
        FV_UranosAttackDamage = 110,            // 우라노스 전기 충격파를 맞아서 밀림

        #endregion

        /// <summary>
        /// These entries come after the Monster region but continue the same sequence from 111.
        /// </summary>
        FV_Rising = 111,                        // 몬스터 강하게 떨어짐

        FV_LauncherInPrisonKnockback = 112,     // 런쳐 몬스터 착탄하면서 폭발(넉백)
    }
}
