/*
 * Identifies tutorial steps with fixed int values, so inserting or moving members never renumbers
 * existing ones. Entries under each scene heading share a leading digit: 111 for the first room,
 * 211 to 219 for the next, 311 to 317 after that, and so on. Chapter entries sit in their
 * chapter's thousands, such as 1000 to 1122 for chapter one.
 */
namespace ObmeRix
{
    // z 는 scene 단위로, 찾기 용이하게 적용함 (잘 지켜서 추가해 주세요)
    public enum TutorialNames
    {
        /// <summary>
        /// None is zero and doubles as the default for any unassigned TutorialNames field.
        /// </summary>
        None = 0,

        // 한의 방
        EnterHankRoom = 111,

        // 재즈바
        EnterJazzBar = 211,
        MeetArmstrong = 212,
        OpenDialogAffinity = 213,
        CharacterTrait = 214,
        MeetDjango = 215,
        MeetEO = 216,
        MeetJack = 217,
        OpenDialogTrait = 218,
        OpenDialogDjangoGear = 219,

        // 무기고
        EnterArmory = 311,
        MoveToUnderCityWeapon = 312,
        EquipUnderCityMainWeapon = 313,
        NoticeMainWeaponPassive = 314,
        OpenDialogWeaponEnhanceInArmory = 315,
        MeetDoctorInArmory = 316,
        OpenDialogDifficulty = 317,

        // 만남의 광장
        EnterMeetingPlace = 411,
        MeetUncleMax = 412,

        // 턴 아웃 차량 (호크 캠)
        EnterHonkCar = 511,

        // 소피아의 연구실
        EnterSophiaLaboratory = 611,

        // 차량 업그레이드 NPC
        WeaponEnhance = 711,
        HackRiskLevel = 712,
        GetOffAircraft = 713,
        MeetAngela = 714,

        // 1Chapter
        EnterChapter1 = 1000,
        /// <summary>
        /// Chapter-one values are sparse (1012, 1041, 1042, 1121, 1122). Walking the steps by
        /// adding one to an int would land on values with no member.
        /// </summary>
        OperateTeleporter = 1012,
        BoardAircraft = 1041,
        KillMcgree = 1042,
        KillRatmotan = 1121,
        SelfDestructRatmotan = 1122,

        // 2Chapter
        EnterChapter2 = 2000,

        /// <summary>
        /// These three steps take 2001 to 2003, directly after EnterChapter2 = 2000 and before the
        /// 2041 and 2061 entries.
        /// </summary>
        MeetArmstrongClearedStage200 = 2001,
        MeetArmstrongClearedStage204 = 2002,
        MeetArmstrongClearedStage206 = 2003,

        PickupBluePrint = 2041,
        LookInsideResearcher = 2061,

        // 3Chapter
        EnterChapter3 = 3000,

        // 4Chapter
        EnterChapter4 = 4000,

        /// <summary>
        /// From here the values use five digits, 10011 to 10033, and sit outside the ranges of the
        /// headed groups above.
        /// </summary>
        BreakVent = 10011,
        HackLockedDoorInPrison = 10012,
        MeetDoctorInPrison = 10013,
        ShowManualDoubleJump = 10014,
        ShowManualDash = 10015,
        EquipEsperanzaSubWeapon = 10016,
        FireEsperanzaSubWeapon = 10017,
        UnlockEsperanzaMainWeapon = 10018,
        EquipEsperanzaMainWeapon = 10019,
        SpawnEsperanzaSoldier = 10020,
        ElectraOffice = 10021,
        ReportEscape = 10022,
        KillAllSoldiersInEsperanza = 10031,
        MeetElectra = 10032,
        FallToGround = 10033,

        /// <summary>
        /// These two use six-digit values, 100050 and 100051, which still fit easily in the enum's
        /// int underlying type.
        /// </summary>
        ArmoryCinematic = 100050,
        MeetArmstrongInArmory = 100051,
    }
}
