/*
 * Identifies weapons and cores by fixed int values grouped into numeric ranges. Player entries sit
 * in the 10000s and enemy weapons run from 21010, with their Elite versions from 31010. Further
 * named weapons run from 41010 to 54030, drones from 60010 to 60100, cores in the 70000s, and the
 * remaining entries lie near 90000, with All = 99999 as the largest value. Explicit values mean
 * that reordering or inserting members changes no existing number.
 */
namespace ObmeRix
{
    public enum WeaponNames
    {
        /// <summary>
        /// None is zero, so an unset WeaponNames field reads as None.
        /// </summary>
        None = 0,

        // 플레이어 무기
        TraitKill = 10001,
        /// <summary>
        /// The Trait entries take 10001 to 10004, just below the character entries Kill, Darcy and
        /// Jenny at 10010, 10020 and 10030.
        /// </summary>
        TraitDarcy = 10002,
        TraitJenny = 10003,
        TraitJett = 10004,

        /// <summary>
        /// Kill is 10010 and the weapons after it take 10011 to 10014. Darcy and Jenny repeat this
        /// tens pattern, with their weapons at 10021 to 10023 and 10031 to 10033.
        /// </summary>
        Kill = 10010,

        Chainsaw = 10011,
        Axe = 10012,
        Gun = 10013,
        Blade = 10014,

        Darcy = 10020,

        Katana = 10021,
        Bow = 10022,
        Spear = 10023,

        Jenny = 10030,
        ChainSickle = 10031,
        JennyWeapon2 = 10032,
        JennyWeapon3 = 10033,

        /// <summary>
        /// The Jett weapons use the next tens block, 10041 to 10043.
        /// </summary>
        JettWeapon1 = 10041,
        JettWeapon2 = 10042,
        JettWeapon3 = 10043,


        /// <summary>
        /// Enemy weapon values step by 10 inside each thousands block, for example 21010 to 21090
        /// and 22010 to 22130.
        /// </summary>
        WeaponRedHairRat = 21010,
        WeaponGreenFrog = 21020,
        WeaponZato = 21030,
        WeaponHammerFrog = 21040,
        WeaponChainsawRat = 21050,
        WeaponHornFrog = 21060,
        WeaponGunRat = 21070,
        WeaponPotionRat = 21080,
        WeaponGasRat = 21090,

        WeaponJumpSpider = 22010,
        WeaponDeadCop = 22020,
        WeaponStinger = 22030,
        WeaponHornetis = 22040,
        WeaponAcidTank = 22050,
        WeaponWhiplanter = 22060,
        WeaponHive = 22070,
        WeaponRunner = 22080,
        WeaponBulk = 22090,
        WeaponGuile = 22100,
        WeaponStalker = 22110,
        WeaponBulbug = 22120,
        WeaponDeathWorm = 22130,

        WeaponBatBoy = 23010,
        WeaponGhost = 23020,
        WeaponMissileDrone = 23030,
        WeaponShadow = 23040,
        WeaponGuardianVTEX = 23050,
        WeaponBuffalo = 23060,

        WeaponRifleMan = 24010,          //체이스
        WeaponGatlingMan = 24020,
        WeaponDiveDrone = 24040,
        WeaponLightsaber = 24050,
        WeaponTempler = 24060,
        WeaponTutorialRifleMan = 24070,
        WeaponTutorialLightsaber = 24080,

        // 무기
        WeaponElite = 30000,
        /// <summary>
        /// Each Elite value listed here equals its base member plus 10000, e.g. WeaponGuile 22100
        /// and WeaponGuileElite 32100, or WeaponRifleMan 24010 and WeaponRifleManElite 34010.
        /// </summary>
        WeaponRedHairRatElite = 31010,
        WeaponGreenFrogElite = 31020,
        WeaponZatoElite = 31030,
        WeaponHammerFrogElite = 31040,
        WeaponChainsawRatElite = 31050,
        WeaponHornFrogElite = 31060,
        WeaponGunRatElite = 31070,
        WeaponPotionRatElite = 31080,
        WeaponGasRatElite = 31090,

        WeaponJumpSpiderElite = 32010,
        WeaponDeadCopElite = 32020,
        WeaponStingerElite = 32030,
        WeaponHornetisElite = 32040,
        WeaponAcidTankElite = 32050,
        WeaponWhiplanterElite = 32060,
        WeaponHiveElite = 32070,
        WeaponRunnerElite = 32080,
        WeaponBulkElite = 32090,
        WeaponGuileElite = 32100,
        WeaponStalkerElite = 32110,
        WeaponBulbugElite = 32120,
        WeaponDeathWormElite = 32130,

        WeaponBatBoyElite = 33010,
        WeaponGhostElite = 33020,
        WeaponMissileDroneElite = 33030,
        WeaponShadowElite = 33040,
        WeaponGuardianVTEXElite = 33050,
        WeaponBuffaloElite = 33060,

        WeaponRifleManElite = 34010,          //체이스
        WeaponGatlingManElite = 34020,
        WeaponDiveDroneElite = 34040,
        WeaponLightsaberElite = 34050,
        WeaponTemplerElite = 34060,

        WeaponMcGree = 41010,
        WeaponRatmotan = 42010,
        WeaponCharlotte = 42020,
        WeaponCharlotteEgg = 43010,
        WeaponPlantos = 44010,
        WeaponPlantosPlant = 44020,
        WeaponPlantosThicketFlower = 51010,
        WeaponMechanicFighter = 52010,
        WeaponCyclopes = 52020,
        WeaponElectra = 52030,
        WeaponElectraDrone = 53020,
        WeaponPanus = 54010,
        WeaponPanusOD = 54020,
        WeaponUranos = 54030,

        /// <summary>
        /// Drone values step by 10, so drone number n has the value 60000 plus 10 times n, e.g. No7
        /// is 60070.
        /// </summary>
        WeaponDroneNo1 = 60010,
        WeaponDroneNo2 = 60020,
        WeaponDroneNo3 = 60030,
        WeaponDroneNo4 = 60040,
        WeaponDroneNo5 = 60050,
        WeaponDroneNo6 = 60060,
        WeaponDroneNo7 = 60070,
        WeaponDroneNo8 = 60080,
        WeaponDroneNo9 = 60090,
        WeaponDroneNo10 = 60100,

        // 코어
        CoreElectric = 71010,
        /// <summary>
        /// WeaponThunderStorm takes 71011, one above CoreElectric, inside the same 71010 block.
        /// </summary>
        WeaponThunderStorm = 71011,

        CoreIgnition = 72010,

        CoreFrozen = 73010,

        CoreToughness = 74010,

        // 용병
        WeaponGear = 80000,

        // 보스 무기 및 그 외 웨폰
        WeaponMeleeNinja = 90011,
        WeaponRangeNinja = 90012,
        WeaponDashNinja = 90013,
        WeaponMapObject = 90014,

        Cooking = 90015,
        /// <summary>
        /// All is 99999, above every other member. The enum has no Flags attribute, so All is an
        /// ordinary value rather than a combination of the others.
        /// </summary>
        All = 99999,
    }
}
