/*
 * Helpers for weapon enhances and weapon value display. Upgrade candidates come from the current
 * weapon's enhance list in shuffled order. They are filtered against enhances already held, mutual
 * exclusions and block flags, and each decision is logged under the Weapon log type. Separate
 * builders flatten the passive and buff values of a weapon passive or an enhance into a float
 * array. GetFirstEnhanceTID maps an enhance TID to the TID ending in 1 within its group of ten.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix
{
    /// <summary>
    /// 무기 확장 클래스
    /// </summary>
    public static class WeaponEx
    {
        /// <summary>
        /// 강화 가능한 나의 무기 개조 목록 반환
        /// </summary>
        public static List<EnhanceNames> GetUpgradableMyEnhances(WeaponNames weaponName)
        {
            // Keeps only the first enhances from the player's enhance data whose record names this
            // weapon. Entries without a record are skipped.
            List<EnhanceNames> enhances = new List<EnhanceNames>();
            EnhanceNames[] firstEnhances = GameApp.data.enhance.GetFirstEnhances();

            WeaponEnhanceData weaponEnhanceData = null;
            for (int i = 0; i < firstEnhances.Length; i++)
            {
                weaponEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(firstEnhances[i]);

                if (weaponEnhanceData != null && weaponEnhanceData.WeaponName == weaponName)
                {
                    enhances.Add(firstEnhances[i]);
                }
            }

            return enhances;
        }

        /// <summary>
        /// 강화 가능한 다른 무기 개조 목록 반환
        /// </summary>
        public static EnhanceNames[] GetUpgradableNotMyEnhances(WeaponNames currentWeaponName, EnhanceNames[] ignoreEnhances)
        {
            var upgradableList = new List<EnhanceNames>();
            // The pool is the current weapon's WeaponEnhances, shuffled first. When two candidates
            // exclude each other, the one reached first in this call wins and the other is
            // rejected.
            var candidates = CreateDeck(JsonDataManager.FindWeaponDataClone(currentWeaponName).WeaponEnhances);
            for (int i = 0; i < candidates.Count; i++)
            {
                // Each candidate must pass four checks in order: not already held, not excluded by
                // a held enhance, not excluded by one accepted earlier in this loop, and not
                // blocked. Only the block check rejects without logging.
                EnhanceNames temp = candidates.Get(i);

                // 무기 개조가 이미 가진무기 개조의 string IgnoreEnhances[] 어레이에 포함이 되는지 테스트
                // 가진 무기개조는 제외함
                if (Contains(temp, ignoreEnhances))
                {
                    LogWarning("이미 가진 무기개조: {0}, {1}", LogString.ToLogString(temp), StringGetter.GetEnhanceName(temp));
                    continue;
                }

                // 현재 가진 무기개조와 상호 배제인 무기개조인지 테스트
                if (CheckIncompatible(temp, ignoreEnhances))
                {
                    LogWarning("이미 가진 무기개조의 호환 불가: {0}, {1}", LogString.ToLogString(temp), StringGetter.GetEnhanceName(temp));
                    continue;
                }

                // 이전에 설정된 무기개조와 상호 배제인 무기개조인지 테스트
                if (CheckIncompatible(temp, upgradableList.ToArray()))
                {
                    LogWarning("이미 설정된 무기개조의 호환 불가: {0}, {1}", LogString.ToLogString(temp), StringGetter.GetEnhanceName(temp));
                    continue;
                }

                // 차단 테스트
                if (JsonDataManager.FindWeaponEnhanceDataClone(temp).IsBlock == true)
                {
                    continue;
                }

                LogInfo("무기개조 후보 추가: {0}, {1}", LogString.ToLogString(temp), StringGetter.GetEnhanceName(temp));
                // Adding here is what lets later candidates be tested against this one.
                upgradableList.Add(temp);
            }

            // The result may be empty, and its order is the shuffled order, not the data order.
            return upgradableList.ToArray();
        }

        /// <summary>
        /// enhanceNames에 enhance가 포함되어 있는지 확인
        /// </summary>
        private static bool Contains(EnhanceNames enhance, EnhanceNames[] enhanceNames)
        {
            // A linear search by value; an empty array returns false.
            for (int i = 0; i < enhanceNames.Length; i++)
            {
                if (enhance == enhanceNames[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// enhance와 상호 배제되는지 검사
        /// </summary>
        private static bool CheckIncompatible(EnhanceNames enhance, EnhanceNames[] enhanceNames)
        {
            // The check runs one way: it reads the Incompatible list of each enhance in
            // enhanceNames and asks whether that list names the candidate; it does not read the
            // candidate's own list. An empty array returns false.
            WeaponEnhanceData weaponEnhance = null;
            for (int i = 0; i < enhanceNames.Length; i++)
            {
                if (enhanceNames[i] != EnhanceNames.None)
                {
                    weaponEnhance = JsonDataManager.FindWeaponEnhanceDataClone(enhanceNames[i]);
                    // None entries in both lists are skipped, so a None candidate is never
                    // reported as incompatible.
                    for (int j = 0; j < weaponEnhance.Incompatible.Length; j++)
                    {
                        if (weaponEnhance.Incompatible[j] != EnhanceNames.None)
                        {
                            if (weaponEnhance.Incompatible[j] == enhance)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// EnhanceNames 배열에서 Deck 생성
        /// </summary>
        private static Deck<EnhanceNames> CreateDeck(EnhanceNames[] enhances)
        {
            // Enhances are added in array order, duplicates included, then shuffled via
            // Deck.Shuffle.
            var deck = new Deck<EnhanceNames>();
            for (int i = 0; i < enhances.Length; i++)
            {
                deck.Add(enhances[i]);
            }

            deck.Shuffle();
            return deck;
        }

        /// <summary>
        /// 무기 패시브 이름과 레벨에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(WeaponPassiveNames weaponPassiveName, int level)
        {
            // Both value builders return null for None or missing data. Otherwise they return
            // passive values first, then buff values, using grade 1 and the caller's level.
            if (weaponPassiveName == WeaponPassiveNames.None)
            {
                return null;
            }

            WeaponPassiveData weaponPassiveData = JsonDataManager.FindWeaponPassiveDataClone(weaponPassiveName);
            if (weaponPassiveData == null)
            {
                return null;
            }

            var list = new List<float>();

            float[] passives = GetPassiveValues(weaponPassiveData.Passives, 1, level);
            if (passives != null && passives.Length > 0)
            {
                list.AddRange(passives);
            }

            float[] buffs = GetBuffValues(weaponPassiveData.Buffs, 1, level);
            if (buffs != null && buffs.Length > 0)
            {
                list.AddRange(buffs);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 무기 개조 이름과 레벨에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(EnhanceNames weaponEnhanceName, int level)
        {
            if (weaponEnhanceName == EnhanceNames.None)
            {
                return null;
            }

            WeaponEnhanceData weaponEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(weaponEnhanceName);
            if (weaponEnhanceData == null)
            {
                return null;
            }

            var list = new List<float>();

            float[] passives = GetPassiveValues(weaponEnhanceData.Passives, 1, level);
            if (passives != null && passives.Length > 0)
            {
                list.AddRange(passives);
            }

            float[] buffs = GetBuffValues(weaponEnhanceData.Buffs, 1, level);
            if (buffs != null && buffs.Length > 0)
            {
                list.AddRange(buffs);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 패시브 값 배열 반환
        /// </summary>
        private static float[] GetPassiveValues(PassiveNames[] passives, int grade, int level)
        {
            // Values of each non-None passive are concatenated in slot order.
            var list = new List<float>();
            for (int i = 0; i < passives.Length; i++)
            {
                if (passives[i] != PassiveNames.None)
                {
                    float[] values = PassiveEx.GetPassiveValuesForString(passives[i], grade, level);
                    if (values != null && values.Length > 0)
                    {
                        list.AddRange(values);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 버프 값 배열 반환
        /// </summary>
        private static float[] GetBuffValues(BuffNames[] buffs, int grade, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < buffs.Length; i++)
            {
                if (buffs[i] != BuffNames.None)
                {
                    float[] times = BuffEx.GetBuffTimeValues(buffs[i], level);
                    float dmg = BuffEx.GetBuffDamage(buffs[i], grade, level);
                    float[] stats = BuffEx.GetBuffStatValuesToString(buffs[i], grade, level);

                    // For each buff: damage if nonzero, then all time values, then all stat
                    // values, with zeros kept inside those arrays.
                    if (dmg != 0)
                    {
                        list.Add(dmg);
                    }

                    if (times != null)
                    {
                        list.AddRange(times);
                    }

                    if (stats != null)
                    {
                        list.AddRange(stats);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 무기 개조 TID에서 첫 번째 개조 TID 반환
        /// </summary>
        public static int GetFirstEnhanceTID(EnhanceNames weaponEnhanceName)
        {
            // Converts the enum to its int TID and delegates.
            int weaponEnhanceTID = BitConvert.Enum32ToInt(weaponEnhanceName);
            return GetFirstEnhanceTID(weaponEnhanceTID);
        }

        /// <summary>
        /// 무기 개조 TID에서 첫 번째 개조 TID 반환
        /// </summary>
        public static int GetFirstEnhanceTID(int weaponEnhanceTID)
        {
            // Subtracting the remainder mod 10 rounds down to a multiple of 10, then 1 is added.
            // Example: 1234 gives 1234 - 4 + 1 = 1231, and 1230 and 1231 also give 1231.
            return weaponEnhanceTID - (weaponEnhanceTID % 10) + 1;
        }

        #region Logging

        private static void LogInfo(string format, params object[] args)
        {
            // Routes weapon messages through AssetManager with the Weapon log type; LogWarning
            // below does the same at warning level.
            AssetManager.LogInfo(LogInfoTypes.Weapon, format, args);
        }

        private static void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Weapon, format, args);
        }

        #endregion
    }
}
