/*
 * Identifies each map by a fixed int whose value encodes its place: small numbers for hub rooms,
 * chapter times 100 plus room for main stages, four-digit codes for lettered variants and tutorial
 * rooms, and 10000 and up for cinematics. No two members share a value.
 */
namespace ObmeRix
{
    public enum StageNames
    {
        /// <summary>
        /// Anywhere is -1, below None, so it falls outside every real stage value.
        /// </summary>
        Anywhere = -1,
        None = 0,

        HankRoom = 1,
        JazzBar = 2,
        Armory = 3,
        MeetingPlace = 4,
        HonkCar = 5,
        SophiaLaboratory = 6,
        Aircraft = 7,

        /// <summary>
        /// Chapter 1 rooms are 100 plus the room number. No member takes 109 to 111, and the boss,
        /// its cinematic and the elevator follow at 112 to 114.
        /// </summary>
        Stage_01_01 = 101,
        Stage_01_02 = 102,
        Stage_01_03 = 103,
        Stage_01_04 = 104,
        Stage_01_05 = 105,
        Stage_01_06 = 106,
        Stage_01_07 = 107,
        Stage_01_08 = 108,
        Stage_01_Boss = 112,
        Stage_01_Boss_Cinematic = 113,
        Stage_01_Elevator = 114,

        /// <summary>
        /// Lettered variants encode chapter, room and letter: Stage01_02_A is 1×1000 + 2×10 + 1 =
        /// 1021, and E adds 5 instead of 1.
        /// </summary>
        Stage01_02_A = 1021,
        Stage01_02_B = 1022,
        Stage01_02_C = 1023,
        Stage01_02_D = 1024,
        Stage01_02_E = 1025,
        Stage01_03_A = 1031,
        Stage01_03_B = 1032,
        Stage01_03_C = 1033,
        Stage01_03_D = 1034,
        Stage01_03_E = 1035,
        Stage01_06_A = 1061,
        Stage01_06_B = 1062,
        Stage01_06_C = 1063,
        Stage01_06_D = 1064,
        Stage01_06_E = 1065,
        Stage01_07_A = 1071,
        Stage01_07_B = 1072,
        Stage01_07_C = 1073,
        Stage01_07_D = 1074,
        Stage01_07_E = 1075,

        /// <summary>
        /// Chapter 2 starts at Stage_02_00 = 200, a room 0 that no other chapter here has.
        /// </summary>
        Stage_02_00 = 200,
        Stage_02_01 = 201,
        Stage_02_02 = 202,
        Stage_02_03 = 203,
        Stage_02_04 = 204,
        Stage_02_05 = 205,
        Stage_02_06 = 206,
        Stage_02_07 = 207,
        Stage_02_08 = 208,
        Stage_02_Boss = 212,
        Stage_02_Boss_Cinematic = 213,

        Stage02_02_A = 2021,
        Stage02_02_B = 2022,
        Stage02_02_C = 2023,
        Stage02_02_D = 2024,
        Stage02_02_E = 2025,
        Stage02_03_A = 2031,
        Stage02_03_B = 2032,
        Stage02_03_C = 2033,
        Stage02_03_D = 2034,
        Stage02_03_E = 2035,
        Stage02_06_A = 2061,
        Stage02_06_B = 2062,
        Stage02_06_C = 2063,
        Stage02_06_D = 2064,
        Stage02_06_E = 2065,
        /// <summary>
        /// The room 7 variants of chapter 2 take 3071 to 3075.
        /// </summary>
        Stage02_07_A = 3071,
        Stage02_07_B = 3072,
        Stage02_07_C = 3073,
        Stage02_07_D = 3074,
        Stage02_07_E = 3075,

        Stage_03_01 = 301,
        Stage_03_02 = 302,
        Stage_03_03 = 303,
        Stage_03_04 = 304,
        Stage_03_05 = 305,
        Stage_03_06 = 306,
        Stage_03_07 = 307,
        Stage_03_08 = 308,
        Stage_03_09 = 309,
        /// <summary>
        /// MidBoss uses room 11 and Boss uses room 12, the same slots chapter 4 uses.
        /// </summary>
        Stage_03_MidBoss = 311,
        Stage_03_Boss = 312,

        Stage_04_01 = 401,
        Stage_04_02 = 402,
        Stage_04_03 = 403,
        Stage_04_04 = 404,
        Stage_04_05 = 405,
        Stage_04_06 = 406,
        Stage_04_07 = 407,
        Stage_04_08 = 408,
        Stage_04_09 = 409,
        Stage_04_MidBoss = 411,
        Stage_04_Boss = 412,
        Stage_04_FinalBoss = 413,

        // 튜토리얼
        Tutorial = 1000,
        Tutorial_Prison = 1001,
        Tutorial_PrisonWeapon = 1002,
        Tutorial_PrisonHallWay = 1003,
        Tutorial_ElectraOffice = 1004,
        Tutorial_Esperanza = 1005,
        Tutorial_Esperanza_Cinematic = 1006,
        Tutorial_FallToGround = 1007,

        Cinematic = 10000,
        ArmoryCinematic = 10005,
    }
}
