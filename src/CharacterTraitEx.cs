/*
 * Flattens the numbers shown for a character trait at a given level into one float array. The
 * trait's data record is fetched, then the values of each of its passives are appended, followed
 * by those of each of its buffs, with grade fixed at 1 in every lookup.
 */
using System.Collections.Generic;
using ObmeRix.Data;

namespace ObmeRix
{
    /// <summary>
    /// 캐릭터 특성 확장 클래스
    /// </summary>
    public static class CharacterTraitEx
    {
        /// <summary>
        /// 특성 이름에 따른 값 문자열 배열 반환
        /// </summary>
        public static float[] GetValuesForString(this TraitNames traitName, int level)
        {
            // None and a trait with no data record both yield null rather than an empty array, so
            // callers must check for null.
            if (traitName == TraitNames.None)
            {
                return null;
            }

            CharacterTraitData traitData = JsonDataManager.FindCharacterTraitDataClone(traitName);
            if (traitData == null)
            {
                return null;
            }

            var list = new List<float>();
            // Passive values always precede buff values in the result.
            list.AddRange(GetPassiveValues(traitData, level));
            list.AddRange(GetBuffValues(traitData, level));

            return list.ToArray();
        }

        /// <summary>
        /// 패시브 값 배열 반환
        /// </summary>
        private static float[] GetPassiveValues(CharacterTraitData traitData, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < traitData.Passives.Length; i++)
            {
                if (traitData.Passives[i] != PassiveNames.None)
                {
                    float[] values = PassiveEx.GetPassiveValuesForString(traitData.Passives[i], 1, level);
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
        private static float[] GetBuffValues(CharacterTraitData traitData, int level)
        {
            var list = new List<float>();
            for (int i = 0; i < traitData.Buffs.Length; i++)
            {
                if (traitData.Buffs[i] != BuffNames.None)
                {
                    float[] times = BuffEx.GetBuffTimeValues(traitData.Buffs[i], level);
                    float dmg = BuffEx.GetBuffDamage(traitData.Buffs[i], 1, level);
                    float[] stats = BuffEx.GetBuffStatValuesToString(traitData.Buffs[i], 1, level);

                    // For each buff, damage goes first and only when nonzero, then every time
                    // value, then every stat value. The time and stat arrays are appended whole,
                    // zeros included, whenever they are non-null.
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
    }
}
