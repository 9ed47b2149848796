namespace ObmeRix {

    /// <summary>
    /// Values are implicit until TextWind, which is pinned at 65. That explicit value only matches
    /// the count if exactly 64 members come before it. Adding or removing an earlier member makes
    /// TextWind collide with an implicit value or leave a gap.
    /// </summary>
    public enum ColorNames {
        None = 0,
        RendererPlayerDamage,           // 플레이어 피격 색상
        RendererDamage,                 // 피격 색상
        RendererDie,                    // 캐릭터 사망 색상
        RendererPanusDash,              // 파누스 돌진 색상
        RendererUnDying,                // 해골기사 부활 불가 색상
        RendererElectricShock,          // 감전 색상
        RendererBurn,                   // 화염 색상
        RendererChill,                  // 냉기 색상
        RendererFrozen,                 // 빙결 색상
        RendererFlash,                  // 컷씬 플래쉬 색상
        BlendSpawn,                     // 캐릭터 생성 색상
        BlendAirJump,                   // 공중 점프 색상
        BlendDash,                      // 대시 공격 색상
        BlendChangedAttack,             // 강화된 공격 색상
        BlendPowerAttack,               // 강하게 차지된 공격 색상
        BlendCharge,                    // 차지 색상
        BlendCharged,                   // 차지 완료 색상
        BlendChargeAttack,              // 이그니션 공격 색상
        BlendSkillAttack,               // 공격 스킬 사용 색상
        BlendReceive,                   // 공격 받을 때 색상
        BlendSubWeapon,                 // 보조 무기 사용 색상
        BlendDiveAttack,                // 다이브 색상
        BlendParrying,                  // 패링 중 색상
        BlendDamage,                    // 드라마틱 피격 색상
        BlendAttackReady,               // 공격 대기 색상
        BlendSuicideTimer,              // 자폭 감시 색상
        BlendElectricShock,             // 감전 색상
        BlendBurn,                      // 화염 색상
        BlendChill,                     // 냉기 색상
        BlendFrozen,                    // 빙결 색상
        BlendRapidSlash,                // 재빠르게 칼을 휘두름 색상
        /// <summary>
        /// The Emission entries for weapons and elements run parallel to the Text entries further
        /// down. Both lists hold Chainsaw, Axe, Gun, Blade and Katana first.
        /// </summary>
        EmissionClear,                  // 에미션 제거
        EmissionChainsaw,               // 체인톱
        EmissionAxe,                    // 도끼
        EmissionGun,                    // 총
        EmissionBlade,                  // 검
        EmissionKatana,                 // 카타나
        EmissionElectric,               // 전기
        EmissionIgnition,               // 불
        EmissionFrozen,                 // 빙결
        EmissionCorrosion,              // 부식
        EmissionAddiction,              // 중독
        /// <summary>
        /// CSS in the Text* comments refers to TextMeshPro rich-text styling. These entries name
        /// text colours, not renderer tints.
        /// </summary>
        TextChainsaw,                   // 체인톱 CSS
        TextAxe,                        // 도끼 CSS
        TextGun,                        // 총 CSS
        TextBlade,                      // 검 CSS
        TextKatana,                     // 카타나 CSS
        TextPassiveTypeAttack,          // 공격 성향 CSS
        TextPassiveTypeDefense,         // 방어 성향 CSS
        TextPassiveTypeTech,            // 기술 성향 CSS
        TextPassiveTypeAssist,          // 보조 성향 CSS
        TextRage,                       // 분노 CSS
        TextConcentrate,                // 집중 CSS
        TextNormal,                     // 일반 CSS
        TextRare,                       // 희귀 CSS
        TextEpic,                       // 영웅 CSS
        TextLegendary,                  // 전설 CSS
        TextHero,                       // 주인공 CSS
        TextActive,                     // 적극 CSS
        TextRisk,                       // 위험 CSS
        TextElectric,                   // 전기 Css
        TextIgnition,                   // 이그니션 Css
        TextCorrosion,                  // 부식 CSS
        TextFrozen,                     // 냉기 Css
        /// <summary>
        /// Pinned at 65. It must stay equal to the count of the members above it, or it will clash
        /// with an implicit value.
        /// </summary>
        TextWind = 65,                  // 바람 CSS
        /// <summary>
        /// Pinned at 66, and the Portrait entries after it count up from here. For example,
        /// PortraitDarcy is 67.
        /// </summary>
        PortraitKill = 66,              // 포트레이트 킬
        PortraitDarcy,                  // 포트레이트 다시
        PortraitJenny,                  // 포트레이트 제니
        PortraitJett,                   // 포트레이트 제트
        PortraitDrone,                  // 포트레이트 드론
        PortraitArmstrong,              // 포트레이트 암스트롱
        PortraitDoctor,                 // 포트레이트 닥터
        PortraitHank,                   // 포트레이트 행크
        PortraitHaley,                  // 포트레이트 헤일리
        PortraitHonk,                   // 포트레이트 혹
        PortraitSophia,                 // 포트레이트 소피아
        PortraitJack,                   // 포트레이트 잭
        PortraitRio,                    // 포트레이트 리오
        PortraitAngela,                 // 포트레이트 안젤라
        PortraitDjango,                 // 포트레이트 장고
        PortraitEO,                     // 포트레이트 EO
        PortraitUncleMax,               // 포트레이트 엉클 맥스
    }
}
