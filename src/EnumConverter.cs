/*
 * Converts game enums to and from integer table IDs and names, and builds composite IDs by decimal
 * arithmetic. A weapon ID is a character ID with one digit appended. A passive ID appends two
 * digits to a weapon ID, and an enhance ID appends three. The Convert* string parsers return None
 * and log an error on failure instead of throwing. EnumChecker classifies IDs by fixed numeric
 * ranges, so the enum values and these ranges must agree.
 */
using System;

namespace ObmeRix {
    public static class EnumConverter {
        /// <summary>
        /// Extension forms of BitConvert.Enum32ToInt and BitConvert.IntToEnum32.
        /// </summary>
        public static int Enum32ToInt<T>(this T e) where T : struct {
            return BitConvert.Enum32ToInt(e);
        }

        public static T IntToEnum32<T>(this int value) where T : struct {
            return BitConvert.IntToEnum32<T>(value);
        }

        /// <summary>
        /// Every ToInt overload goes through Enum32ToInt to BitConvert. The array forms fill a new
        /// array of the same length and order, so an empty input gives an empty result, and a null
        /// array throws at Length.
        /// </summary>
        public static int ToInt(this HitmarkNames hitmarkName) {
            return hitmarkName.Enum32ToInt();
        }

        public static int[] ToInt(this HitmarkNames[] hitmarkNames) {
            int[] ids = new int[hitmarkNames.Length];
            for (int i = 0; i < hitmarkNames.Length; i++) {
                ids[i] = hitmarkNames[i].ToInt();
            }
            return ids;
        }

        public static int ToInt(this BuffNames buffName) {
            return buffName.Enum32ToInt();
        }

        public static int[] ToInt(this BuffNames[] buffNames) {
            int[] ids = new int[buffNames.Length];
            for (int i = 0; i < buffNames.Length; i++) {
                ids[i] = buffNames[i].ToInt();
            }
            return ids;
        }

        public static int ToInt(this CookingNames cookingName) {
            return cookingName.Enum32ToInt();
        }
        public static int[] ToInt(this CookingNames[] cookingNames) {
            int[] ids = new int[cookingNames.Length];
            for (int i = 0; i < cookingNames.Length; i++) {
                ids[i] = cookingNames[i].ToInt();
            }
            return ids;
        }

        public static int ToInt(this EnhanceNames enhnaceNames) {
            return enhnaceNames.Enum32ToInt();
        }
        public static int[] ToInt(this EnhanceNames[] enhnaceNames) {
            int[] ids = new int[enhnaceNames.Length];
            for (int i = 0; i < enhnaceNames.Length; i++) {
                ids[i] = enhnaceNames[i].ToInt();
            }
            return ids;
        }

        /// <summary>
        /// ToEnhance and ToEnhances reverse the EnhanceNames ToInt through BitConvert.IntToEnum32,
        /// element by element for arrays.
        /// </summary>
        public static EnhanceNames ToEnhance(this int tid) {
            return tid.IntToEnum32<EnhanceNames>();
        }
        public static EnhanceNames[] ToEnhances(this int[] tids) {
            EnhanceNames[] names = new EnhanceNames[tids.Length];
            for (int i = 0; i < tids.Length; i++) {
                names[i] = tids[i].ToEnhance();
            }
            return names;
        }

        /// <summary>
        /// Appends index as one decimal digit, e.g. character 101 with index 2 gives weapon 1012.
        /// An index above 9 spills into the character digits: 101 with 12 gives 1022, the same as
        /// 102 with 2.
        /// </summary>
        public static int CharacterToWeapon(int characterTID, int index) {
            return characterTID * 10 + index;
        }

        /// <summary>
        /// Drops the last two digits, e.g. 101203 gives 1012.
        /// </summary>
        public static int PassiveToWeapon(int weaponPassiveTID) {
            return weaponPassiveTID / 100;
        }

        /// <summary>
        /// Drops the last three digits, e.g. 1012305 gives 1012, the weapon part from
        /// ToWeaponEnhance.
        /// </summary>
        public static int EnhanceToWeapon(int weaponEnhnaceTID) {
            return weaponEnhnaceTID / 1000;
        }

        /// <summary>
        /// Subtracts 1000 from the elite ID, e.g. 3005 gives 2005. That ID lies in the range
        /// IsEliteMonster accepts.
        /// </summary>
        public static int EliteToMonster(CharacterNames characterName) {
            return EliteToMonster(characterName.Enum32ToInt());
        }

        public static int EliteToMonster(int eliteMonsterTID) {
            return eliteMonsterTID - 1000;
        }

        /// <summary>
        /// Appends index as two digits, e.g. 1012 and 3 give 101203. PassiveToWeapon recovers 1012
        /// as long as index stays within 0 to 99.
        /// </summary>
        public static int ToWeaponPassive(int weaponTID, int index) {
            return weaponTID * 100 + index;
        }

        /// <summary>
        /// Index and level share the last three digits, e.g. weapon 1012, index 3, level 5 gives
        /// 1012305. The parts stay separable only while index is 0 to 9 and level is 0 to 99.
        /// </summary>
        public static int ToWeaponEnhance(int weaponTID, int index, int level) {
            return weaponTID * 1000 + index * 100 + level;
        }

        /// <summary>
        /// Enum.TryParse here is case-sensitive and also accepts a numeric string as that raw
        /// value. A null, empty or unknown name logs an error with the input and returns None. The
        /// other Convert* methods below follow the same pattern.
        /// </summary>
        public static BuffNames ConvertToBuff(this string nameString) {
            BuffNames value = BuffNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("버프 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return BuffNames.None;
        }

        public static HitmarkNames ConvertToHitmark(this string nameString) {
            HitmarkNames value = HitmarkNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("히트마크 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return HitmarkNames.None;
        }

        public static WeaponNames ConvertToWeapon(this string nameString) {
            WeaponNames value = WeaponNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("무기 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return WeaponNames.None;
        }

        public static CharacterNames ConvertToCharacter(this string nameString) {
            CharacterNames value = CharacterNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("캐릭터 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return CharacterNames.None;
        }

        public static StageNames ConvertToStage(this string nameString) {
            StageNames value = StageNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("스테이지 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return StageNames.None;
        }

        public static StatNames ConvertToStat(this string nameString) {
            StatNames value = StatNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("스탯 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return StatNames.None;
        }

        public static FVNames ConvertToForceVelocity(this string nameString) {
            FVNames value = FVNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("강제이동 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return FVNames.None;
        }

        public static TutorialNames ConvertToTutorial(this string nameString) {
            TutorialNames value = TutorialNames.None;
            // This is the only parser that passes ignoreCase as true, so "intro" and "Intro" map
            // to the same tutorial.
            if (Enum.TryParse(nameString, true, out value)) {
                return value;
            }
            Log.Error("튜토리얼 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return TutorialNames.None;
        }

        public static CommandNames ConvertToCommand(this string nameString) {
            CommandNames value = CommandNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("커맨드 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return CommandNames.None;
        }

        public static DropObjectNames ConvertToDropObject(this string nameString) {
            DropObjectNames value = DropObjectNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("드랍오브젝트 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return DropObjectNames.None;
        }

        public static StackNames ConvertToStack(this string nameString) {
            StackNames value = StackNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("스택 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return StackNames.None;
        }

        public static ProjectileNames ConvertToProjectile(this string nameString) {
            ProjectileNames value = ProjectileNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("발사체 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return ProjectileNames.None;
        }

        public static BlinkNames ConvertToBlink(this string nameString) {
            BlinkNames value = BlinkNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("블링크 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return BlinkNames.None;
        }

        public static ColorNames ConvertToColor(this string nameString) {
            ColorNames value = ColorNames.None;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("색상 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return ColorNames.None;
        }

        public static GlobalEventType ConvertToGlobalEventType(this string nameString) {
            // GlobalEventType has NONE rather than None as its fallback member, both as the
            // initial value and on failure.
            GlobalEventType value = GlobalEventType.NONE;
            if (Enum.TryParse(nameString, out value)) {
                return value;
            }
            Log.Error("글로벌 이벤트 스트링 변환에 실패하였습니다. string: {0}", nameString);
            return GlobalEventType.NONE;
        }
    }

    /// <summary>
    /// Ranges are checked on the raw enum value. Player weapons are 1000 to 1999 inclusive and
    /// cores are 8000 to 8999 inclusive. Drone weapons and elite monsters exclude both ends, so
    /// 6000 and 3000 fail their checks.
    /// </summary>
    public static class EnumChecker {
        public static bool IsPlayerWeapon(this WeaponNames weaponName) {
            int weaponTID = weaponName.Enum32ToInt();
            return 1000 <= weaponTID && weaponTID < 2000;
        }

        public static bool IsPlayerCore(this WeaponNames weaponName) {
            int weaponTID = weaponName.Enum32ToInt();
            return 8000 <= weaponTID && weaponTID < 9000;
        }

        public static bool IsDroneWeapon(this WeaponNames weaponName) {
            return IsDroneWeapon(weaponName.Enum32ToInt());
        }

        public static bool IsDroneWeapon(this int weaponTID) {
            return weaponTID > 6000 && weaponTID < 7000;
        }

        public static bool IsEliteMonster(this CharacterNames characterName) {
            return IsEliteMonster(characterName.Enum32ToInt());
        }

        public static bool IsEliteMonster(this int characterTID) {
            return characterTID > 3000 && characterTID < 4000;
        }
    }
}
