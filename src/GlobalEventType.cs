namespace ObmeRix
{
    /// <summary>
    /// These callback shapes take zero to three arguments; a listener must use the same type
    /// arguments the sender raises the event with.
    /// </summary>
    public delegate void GlobalCallback();
    public delegate void GlobalCallback<T>(T arg1);
    public delegate void GlobalCallback<T, U>(T arg1, U arg2);
    public delegate void GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);

    /// <summary>
    /// 전역으로 사용할 이벤트타입
    /// </summary>
    public enum GlobalEventType
    {
        /// <summary>
        /// NONE is 0, so an unset event type field never matches a real event.
        /// </summary>
        NONE,

        #region PC(캐릭터) 관련

        /// PC의 공중 공격
        PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_START, // PC의 공격 애니메이션 시작
        /// <summary>
        /// Values here are implicit, so adding or removing a member shifts the numbers of every
        /// later event up to the INSPECTOR block.
        /// </summary>
        PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_EVENT, // PC의 공중 공격 애니메이션 이벤트
        PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_END, // PC의 공격 애니메이션 종료
        /// PC의 일반 공격
        PLAYER_CHARACTER_ATTACK_ANIMATION_START, // PC의 공격 애니메이션 시작
        PLAYER_CHARACTER_ATTACK_ANIMATION_EVENT, // PC의 일반 공격 애니메이션 이벤트
        PLAYER_CHARACTER_ATTACK_ANIMATION_END, // PC의 공격 애니메이션 종료
        /// PC의 스킬 공격(비주얼적 연출)
        PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_START, // PC의 스킬 공격(비주얼적 연출) 애니메이션 시작
        PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_END, // PC의 스킬 공격(비주얼적 연출) 애니메이션 종료
        /// PC의 스킬 발동(실제 스킬로직) 
        PLAYER_CHARACTER_SKILL_FIRE_ANIMATION_START, // PC의 스킬 발동(실제 스킬로직) 애니메이션 시작
        PLAYER_CHARACTER_SKILL_FIRE_ANIMATION_END, // PC의 스킬 발동(실제 스킬로직) 애니메이션 종료
        PLAYER_CHARACTER_SKILL_ANIMATION_EVENT, // PC의 스킬 애니메이션 이벤트 
        /// PC의 대쉬
        PLAYER_CHARACTER_DASH_ANIMATION_START, // PC의 대쉬 애니메이션 시작
        PLAYER_CHARACTER_DASH_ANIMATION_END, // PC의 대쉬 애니메이션 끝
        /// PC의 패링
        PLAYER_CHARACTER_PARRYING_ANIMATION_EVENT, // PC의 패링 애니메이션 이벤트
        /// 볼륨 
        MASTER_VOLUME_CHANGED, // 오디오 마스터 볼륨 변경시
        MUSIC_VOLUME_CHANGED, // 음악 볼륨 변경시
        SFX_VOLUME_CHANGED, // 효과음 볼륨

        /// PC 기본
        PLAYER_CHARACTER_SPAWNED, // PC가 등장(생성)했을 때
        PLAYER_CHARACTER_HEALED, // PC의 체력이 회복되었을 때
        PLAYER_CHARACTER_DAMAGED, // PC가 데미지를 입었을 때
        PLAYER_CHARACTER_DIED, // PC가 사망했을 때
        PLAYER_CHARACTER_REVIVE, // PC가 부활했을 때
        PLAYER_CHARACTER_DESPAWNED, // PC가 사라졌을 떄
        PLAYER_CHARACTER_BARRIER_BREAKED, // PC가 보호막이 파괴되었을 때

        /// 그 외
        PLAYER_CHARACTER_ATTACK_ENEMY, // PC가 몬스터를 공격했을 때
        PLAYER_CHARACTER_POWERATTACK_ENEMY, // PC가 몬스터에게 크리티컬 데미지를 적용했을 때
        PLAYER_CHARACTER_KILL_MONSTER, // PC가 몬스터를 죽였을 때
        PLAYER_CHARACTER_MANA_VALUE_CHANGED, // PC의 마나 수치가 변경되었을 때
        PLAYER_AFFINITY_CHANGED, // 엘리멘탈 상성이 바뀌었을 때

        #endregion

        #region 몬스터관련

        MONSTER_CHARACTER_SPAWNED, // 몬스터가 등장(생성)했을 때
        MONSTER_CHARACTER_DIED, // 몬스터가 사망했을 때
        MONSTER_CHARACTER_DESPAWNED, // 몬스터가 사라졌을 때
        MONSTER_CHARACTER_ATTACK_ENEMY, // 몬스터가 상대를 공격했을 때

        /// 보스 몬스터
        BOSS_MONSTER_CHARACTER_SPAWN, // 보스 몬스터가 나타났을 때
        BOSS_MONSTER_CHARACTER_DAMAGED, // 보스 몬스터가 데미지를 입었을 때
        BOSS_MONSTER_CHARACTER_DIED, // 보스 몬스터가가 사망했을 떄
        BOSS_MONSTER_CHARACTER_DESPAWNED, // 보스 몬스터가 사라졌을 떄
        BOSS_MONSTER_CHARACTER_BATTLE_READY, // 보스몬스터 전투 준비
        BOSS_MONSTER_PATTERN_PAHSE_CHANGED, // 보스몬스터 패턴 변경
        BOSS_ROOM_STARTED, // 보스 몬스터 방에 입장했을 때
        BATTLE_ROOM_CLEARED, // 전투 방을 클리어 했을 때

        /// 몬스터
        CHARACTER_BUFF_ADDED, // 버프 추가
        CHARACTER_BUFF_REMOVED, // 버프 제거

        #endregion

        #region 카메라 관련

        /// <summary>
        /// 카메라 효과가 수정되었을 때
        /// </summary>
        CAMERA_BLACK_WHITE_ENABLED,
        CAMERA_BLACK_WHITE_DISABLED,

        /// <summary>
        /// 시네마틱 레터박스 연출 시작/종료
        /// </summary>
        CINEMATIC_LETTERBOX_STARTED,
        CINEMATIC_LETTERBOX_ENDED,

        /// <summary>
        /// 화면 페이드 인 연출 시작/종료
        /// </summary>
        CINEMATIC_FADE_IN_STARTED,
        CINEMATIC_FADE_IN_ENDED,
        #endregion

        #region 플레이어 외부장비 관련

        /// <summary>
        /// 코어를 추가했을 때
        /// </summary>
        PLAYER_CORE_ADDED,
        PLAYER_CORE_REMOVED,
        PLAYER_CORE_INFO_CHANGED,

        /// <summary>
        /// 하이퍼 코어를 추가했을 때
        /// </summary>
        PLAYER_HYPER_CORE_ADDED,
        PLAYER_HYPER_CORE_REMOVED,
        PLAYER_HYPER_CORE_CHANGED,

        /// <summary>
        /// 요리 웨폰 버프를 추가했을 때
        /// </summary>
        PLAYER_COOKING_ADDED,
        PLAYER_COOKING_REMOVED,

        #endregion

        #region 소지금 등

        /// <summary>
        /// 소지금 등이 변경되었을 때
        /// </summary>
        CURRENCY_UPDATED,

        /// <summary>
        /// 보유하지 않은 재화가 소모되었을 떄
        /// </summary>
        CURRENCY_UPDATE_FAILED,

        #endregion

        #region Player Character 관련

        /// <summary>
        /// 대쉬 사용
        /// </summary>
        PLAYER_CHARACTER_ABILITY_DASH,

        /// <summary>
        /// 드론을 선택 완료했을 때
        /// </summary>
        PLAYER_CHARACTER_DRONE_SELECTED,

        /// <summary>
        /// 드론을 선택 해제했을 때
        /// </summary>
        PLAYER_CHARACTER_DRONE_DESELECTED,

        /// <summary>
        /// 무기를 선택 완료했을 때
        /// </summary>
        PLAYER_CHARACTER_DRONE_WEAPON_SELECTED,

        /// <summary>
        /// 무기 선택을 해제했을 때
        /// </summary>
        PLAYER_CHARACTER_DRONE_WEAPON_DESELECTED,
        #endregion

        #region Player Gear

        /// <summary>
        /// 플레이어에게 기어를 추가한다
        /// </summary>
        PLAYER_GEAR_ADDED,

        /// <summary>
        /// 플레이어에게 기어를 제거한다
        /// </summary>
        PLAYER_GEAR_REMOVED,

        /// <summary>
        /// 플레이어에게 기어 레벨이 상승한다
        /// </summary>
        PLAYER_GEAR_LEVEL_UP,

        /// <summary>
        /// 플레이어에게 기어를 적용한다
        /// </summary>
        PLAYER_GEAR_APPLIED,

        /// <summary>
        /// 플레이어가 가진 액티브 기어를 등록한다
        /// </summary>
        PLAYER_GEAR_ACTIVE_REGISTERED,

        /// <summary>
        /// 플레이어가 가진 액티브 기어를 등록 해제한다
        /// </summary>
        PLAYER_GEAR_ACTIVE_UNREGISTERED,

        /// <summary>
        /// 플레이어가 가진 액티브 기어의 액션을 수행시킨다
        /// </summary>
        PLAYER_GEAR_ACTIVE_EXECUTE,

        #endregion

        #region 기타

        /// <summary>
        /// 전역 광원 밝기가 변경되었을 때
        /// </summary>
        GLOBAL_LIGHT_INTENSITY_CHANGED,

        /// <summary>
        /// 스테이지 출입구를 조작했을 때
        /// </summary>
        STAGE_PORT_OPERATE,

        /// <summary>
        /// 진열 중인 코어를 조작했을 때
        /// </summary>
        CORE_SHOWCASE_OPERATE,
        CORE_SHOWCASE_OPERATED,

        /// <summary>
        /// 상자를 조작했을 때
        /// </summary>
        TREASUREBOX_OPERATED,

        /// <summary>
        /// 부서지는 오브젝트를 부쉈을 때
        /// </summary>
        BREAKABLE_DESTROY,

        /// <summary>
        /// 캐릭터가 벽에 충돌했을 때
        /// </summary>
        CHARACTER_COLLIDE_WITH_WALL,

        /// <summary>
        /// 타이틀 씬으로 이동을 요청
        /// </summary>
        COMMAND_GO_TO_TITLE_SCENE,

        /// <summary>
        /// 결과물 화면으로 이동을 요청
        /// </summary>
        COMMAND_GO_TO_RESULT_SCENE,

        /// <summary>
        /// 게임 일시정지를 요청
        /// </summary>
        COMMAND_PAUSE,

        /// <summary>
        /// 캐릭터의 스택 스텟이 추가
        /// </summary>
        PLAYER_CHARACTER_STACK_ADDED,

        /// <summary>
        /// 캐릭터의 스택 스텟이 제거
        /// </summary>
        PLAYER_CHARACTER_STACK_REMOVED,

        /// <summary>
        /// 몬스터의 스텟이 추가
        /// </summary>
        MONSTER_CHARACTER_STAT_ADDED,

        /// <summary>
        /// 몬스터의 스텟이 제거
        /// </summary>
        MONSTER_CHARACTER_STAT_REMOVED,

        /// <summary>
        /// 몬스터의 스텟이 바뀜
        /// </summary>
        MONSTER_CHARACTER_STAT_UPDATED,

        /// <summary>
        /// 캐릭터의 스텟이 추가
        /// </summary>
        PLAYER_CHARACTER_STAT_ADDED,

        /// <summary>
        /// 캐릭터의 스텟이 삭제
        /// </summary>
        PLAYER_CHARACTER_STAT_REMOVED,

        /// <summary>
        /// 캐릭터의 스텟이 바뀜
        /// </summary>
        PLAYER_CHARACTER_STAT_UPDATED,

        /// <summary>
        /// 대미지를 줄 수 있는 스텟의 총 횟수 업데이트
        /// </summary>
        PROJECTILE_STAT_TIMES_UPDATE,

        /// <summary>
        /// 특정시간에 공격할 수 있는 대미지 스텟의 횟수 업데이트 
        /// </summary>
        PROJECTILE_STAT_COUNT_AT_TIME_UPDATE,

        /// <summary>
        /// 게임이 시작
        /// </summary>
        GAME_STARTED,

        /// <summary>
        /// 첫 스테이지 진입
        /// </summary>
        STAGE_FIRST_STARTED,

        /// <summary>
        /// 스테이지 진입
        /// </summary>
        STAGE_STARTED,

        /// <summary>
        /// 스테이지 정리
        /// </summary>
        STAGE_ENDED,

        /// <summary>
        /// 위험도 상승
        /// </summary>
        RISK_LEVEL_CHANGED,

        /// <summary>
        /// 직업레벨업
        /// </summary>
        PLAYER_TRAIT_LEVEL_UP,

        /// <summary>
        /// 직업 프리셋 변경완료
        /// </summary>
        PLAYER_TRAIT_SET_IN_PRISET,

        /// <summary>
        /// 튜토리얼 완료
        /// </summary>
        TUTORIAL_COMPLETED,

        /// <summary>
        /// 위쪽 키 눌러 점프 옵션 상태 변경
        /// </summary>
        OPTION_USE_JUMP_ON_DIRECTION_UP,

        /// <summary>
        /// 입력 장치가 변경됨
        /// </summary>
        INPUT_DEVICE_CHANGED,

        /// <summary>
        /// 입력 키 바인드 변경
        /// </summary>
        INPUT_KEYBINDS_CHANGED,

        /// <summary>
        /// 입력 키 바인드 초기화
        /// </summary>
        INPUT_KEYBINDS_INITIALIZED,

        /// <summary>
        /// 언어 변경
        /// </summary>
        OPTION_CHANGE_LANGUAGE,

        /// <summary>
        /// 유닛 슬롯 선택
        /// </summary>
        UI_UNIT_SLOT_SELECTED,

        /// <summary>
        /// 유닛 슬롯 선택 취소
        /// </summary>
        UI_UNIT_SLOT_DESELECTED,

        /// <summary>
        /// 무기 강화 다이얼로그 닫기 이벤트
        /// </summary>
        UI_DIALOG_SELECT_WEAPON_ENHANCE_CLOSED,

        /// <summary>
        /// 기어 상자 오픈
        /// </summary>
        UI_GEAR_NOTICE_OPEN,

        /// <summary>
        /// 기어 상자 닫기
        /// </summary>
        UI_GEAR_NOTICE_CLOSED,

        /// <summary>
        /// 거래창 다이얼로그 오픈
        /// </summary>
        UI_TRADE_INFORMATION_OPEN,

        /// <summary>
        /// 거래창 다이얼로그 닫기
        /// </summary>
        UI_TRADE_INFORMATION_CLOSED,

        /// <summary>
        /// UI미션시작
        /// </summary>
        UI_MISSION_START,

        /// <summary>
        /// UI미션업데이트
        /// </summary>
        UI_MISSION_UPDATE,

        /// <summary>
        /// UI미션업데이트
        /// </summary>
        UI_MISSION_UPDATE_WITH_ARGUMENT,

        /// <summary>
        /// UI미션 업데이트
        /// </summary>
        UI_MISSION_UPDATE_WITH_ARGUMENTS,

        /// <summary>
        /// UI미션성공
        /// </summary>
        UI_MISSION_SUCCESS,

        /// <summary>
        /// UI미션 성공
        /// </summary>
        UI_MISSION_SUCCESS_WITH_ARGUMENTS,

        /// <summary>
        /// UI미션실패
        /// </summary>
        UI_MISSION_FAILURE,

        /// <summary>
        /// HUD 나타내기
        /// </summary>
        UI_APPEAR_HUD,

        /// <summary>
        /// HUD 숨기기
        /// </summary>
        UI_DISAPPEAR_HUD,

        /// <summary>
        /// HUD 보여주기
        /// </summary>
        UI_SHOW_HUD,

        /// <summary>
        /// HUD 숨기기
        /// </summary>
        UI_HIDE_HUD,

        /// <summary>
        /// 직업 무기 바뀜
        /// </summary>
        PLAYER_WEAPON_CHANGED,

        /// <summary>
        /// 직업 무기 패시브 추가됨
        /// </summary>
        PLAYER_WEAPON_PASSIVE_ADDED,

        /// <summary>
        /// 직업 무기 패시브 제거됨
        /// </summary>
        PLAYER_WEAPON_PASSIVE_REMOVED,

        /// <summary>
        /// 직업 무기 패시브 바뀜
        /// </summary>
        PLAYER_WEAPON_PASSIVE_CHANGED,

        /// <summary>
        /// 직업 무기 패시브 레벨(등급)바뀜
        /// </summary>
        PLAYER_WEAPON_PASSIVE_LEVEL_UP,

        /// <summary>
        /// 직업 무기 강화 추가
        /// </summary>
        PLAYER_WEAPON_ENHANCE_ADDED,

        /// <summary>
        /// 직업 무기 강화 삭제
        /// </summary>
        PLAYER_WEAPON_ENHANCE_REMOVED,

        /// <summary>
        /// 직업 무기 강화 레벨 업 
        /// </summary>
        PLAYER_WEAPON_ENHANCE_LEVEL_UP,

        #endregion

        #region INSPECTOR

        /// <summary>
        /// This fixed 10000 keeps the inspector command events at stable numbers however the events
        /// above grow, as long as those stay below 10000.
        /// </summary>
        INSPECTOR_GLOBAL_EVENT_TYPES = 10000,

        /// <summary>
        /// 관리자 기능 이전 스테이지로 이동을 요청
        /// </summary>
        COMMAND_MOVE_PREV_STAGE,

        /// <summary>
        /// 관리자 기능 다음 스테이지로 이동을 요청
        /// </summary>
        COMMAND_MOVE_NEXT_STAGE,

        /// <summary>
        /// 관리자 기능 선택한 스테이지로 이동을 요청
        /// </summary>
        COMMAND_MOVE_CUSTOM_STAGE,

        /// <summary>
        /// 씬 재시작을 요청
        /// </summary>
        COMMAND_RESTART_SCENE,

        /// <summary>
        /// 보너스 스테이지로 이동을 요청
        /// </summary>
        COMMAND_MOVE_BONUS_STAGE,

        #endregion
    }
}
