namespace ObmeRix {

    /// <summary>
    /// Values are implicit from 0, with None first. Append new dialogs at the end so that existing
    /// values stay the same.
    /// </summary>
    public enum DialogNames {
        None, // 없음

        #region 다이얼로그

        SelectCore,             // 코어 선택
        SelectWeaponEnhance,    // 무기 강화 선택
        SelectWeaponPassive,    // 무기 특성 선택
        Menu,                   // 메뉴
        Pause,                  // 일시 정지
        CharacterTrait,         // 캐릭터 특성
        UnlockWeaponEnhance,    // 무기 강화 해금
        Trade,                  // 교환기
        RiskLevel,              // 위험도 설정
        TitleScene,             // 타이틀 씬
        UncleMaxCooking,        // 엉클 맥스의 조리
        Affinity,               // 호감도
        StartWeaponEnhance,     // 시작 무기 강화
        Difficulty,             // 난이도 선택
        BluePrint,              // 설계도 선택
        Researcher,             // 연구가
        SelectSaveSlot,         // 저장 슬롯 선택

        #endregion
    }
}
