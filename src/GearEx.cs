/*
 * Builds the float list used to display a gear item's values. The level comes from the player's
 * owned gear, or the next level when selected. Buff values, passive values and, for Active-grade
 * gear, its cooldown and use count are then appended in that order. Buff and passive lookups use
 * grade 1.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix
{
    public static class GearEx
    {
        /// <summary>
        /// 장비 이름과 선택 여부에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(GearNames gearName, bool isSelected = false)
        {
            if (gearName == GearNames.None)
            {
                return null;
            }

            // Unowned gear, or no loaded game data, is shown at level 1. Owned gear is shown at
            // its Level, or Level + 1 when isSelected.
            int level = 1;
            if (GameApp.data != null && GameApp.data.gear.ContainsKey(gearName))
            {
                XGear xgear = GameApp.data.gear.Find(gearName);
                level = isSelected ? xgear.Level + 1 : xgear.Level;
            }

            return GetValuesForString(gearName, level, isSelected);
        }

        /// <summary>
        /// 장비 이름, 레벨과 선택 여부에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(GearNames gearName, int level, bool isSelected = false)
        {
            // Returns null, not an empty array, for None or for missing gear data.
            if (gearName == GearNames.None)
            {
                return null;
            }

            GearData gearData = JsonDataManager.FindGearDataClone(gearName);
            if (gearData == null)
            {
                return null;
            }

            var list = new List<float>();
            // These loops run at most once. A None in the first slot skips the section entirely;
            // otherwise GetBuffValues reads the whole array, and a None later in the array is
            // filtered inside the helper.
            for (int i = 0; i < gearData.Buffs.Length; i++)
            {
                if (gearData.Buffs[i] == BuffNames.None)
                {
                    break;
                }

                float[] values = GetBuffValues(gearData, 1, level);
                if (values != null && values.Length > 0)
                {
                    list.AddRange(values);
                }

                break;
            }

            // Passives follow the same first-slot rule.
            for (int i = 0; i < gearData.Passives.Length; i++)
            {
                if (gearData.Passives[i] == PassiveNames.None)
                {
                    break;
                }

                float[] values = GetPassiveValues(gearData, 1, level);
                if (values != null && values.Length > 0)
                {
                    list.AddRange(values);
                }

                break;
            }

            // Cooldown and count are appended only for Active grade and only when positive, so the
            // result's length varies with the data.
            if (gearData.Grade == Grades.Active)
            {
                if (gearData.ActiveCooldown > 0)
                {
                    list.Add(gearData.ActiveCooldown);
                }

                if (gearData.ActiveCount > 0)
                {
                    list.Add(gearData.ActiveCount);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 패시브 값 배열 반환
        /// </summary>
        private static float[] GetPassiveValues(GearData gearData, int grade, int level)
        {
            // Values from each non-None passive are concatenated in slot order.
            var list = new List<float>();
            for (int i = 0; i < gearData.Passives.Length; i++)
            {
                if (gearData.Passives[i] != PassiveNames.None)
                {
                    float[] values = PassiveEx.GetPassiveValuesForString(gearData.Passives[i], grade, level);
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
        private static float[] GetBuffValues(GearData gearData, int grade, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < gearData.Buffs.Length; i++)
            {
                if (gearData.Buffs[i] != BuffNames.None)
                {
                    float[] times = BuffEx.GetBuffTimeValues(gearData.Buffs[i], level);
                    float dmg = BuffEx.GetBuffDamage(gearData.Buffs[i], grade, level);
                    float[] stats = BuffEx.GetBuffStatValuesToString(gearData.Buffs[i], grade, level);

                    // The order per buff differs from the other builders: damage, then stats, then
                    // times, and every zero is dropped, not just a zero damage. Example: damage 0,
                    // stats [5, 0] and times [3] give [5, 3].
                    if (dmg != 0)
                    {
                        list.Add(dmg);
                    }

                    if (stats != null)
                    {
                        for (int j = 0; j < stats.Length; j++)
                        {
                            if (stats[j] != 0)
                            {
                                list.Add(stats[j]);
                            }
                        }
                    }

                    if (times != null)
                    {
                        for (int j = 0; j < times.Length; j++)
                        {
                            if (times[j] != 0)
                            {
                                list.Add(times[j]);
                            }
                        }
                    }
                }
            }
            return list.ToArray();
        }
    }
}
