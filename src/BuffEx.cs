/*
 * Works out buff numbers straight from the buff data table, for a given grade and level, without a
 * live BuffEntity: damage, time values and stat values. Every method returns 0 or null for None,
 * for missing data, or for a case it does not cover. The two stat methods share one formula,
 * default plus level growth plus grade growth, and differ only in whether percent-form stats are
 * multiplied by 100. The time values here leave out the option bonuses that BuffEntity.Duration
 * and Interval add.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    public static class BuffEx
    {
        /// <summary> 주어진 Grade, Level 의 버프 데미지 </summary>
        public static int GetBuffDamage(BuffNames buffName, int grade, int level)
        {
            // Damage comes only from the activate hitmark, so a buff that only has a deactivate
            // hitmark reports 0.
            if (buffName == BuffNames.None)
            {
                return 0;
            }

            Data.BuffData buffData = Data.JsonDataManager.FindBuffDataClone(buffName);
            if (buffData == null)
            {
                return 0;
            }

            if (buffData.ActivateHitmark == HitmarkNames.None)
            {
                return 0;
            }

            return HitmarkCalculator.CalculateDamage(buffData.ActivateHitmark, grade, level);
        }

        /// <summary> 버프 시간 정보 값 가져오기. </summary>
        public static float[] GetBuffTimeValues(BuffNames buffName, int level)
        {
            // Duration buffs give their duration if it is positive. Repetitive buffs add their
            // interval if it is non-zero, so the array can hold zero, one or two values. With
            // Duration 4, LevelDuration 0.5 and level 3, the duration is 5. Once and other
            // categories return null.
            if (buffName == BuffNames.None)
            {
                return null;
            }

            List<float> datas = new List<float>();

            Data.BuffData buffData = Data.JsonDataManager.FindBuffDataClone(buffName);
            if (buffData != null)
            {
                if (buffData.Time == BuffTimes.Duration)
                {
                    float adding = buffData.LevelDuration * (level - 1);
                    float duration = buffData.Duration + adding;
                    if (duration > 0f)
                    {
                        datas.Add(duration);
                    }
                }
                else if (buffData.Time == BuffTimes.Repetitive)
                {
                    float adding = buffData.LevelDuration * (level - 1);
                    float duration = buffData.Duration + adding;
                    if (duration > 0f)
                    {
                        datas.Add(duration);
                    }

                    if (Mathf.Approximately(buffData.Interval, 0f) == false)
                    {
                        datas.Add(buffData.Interval);
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            return datas.ToArray();
        }

        /// <summary> 버프 스탯 문자열 가져오기. </summary>
        public static float[] GetBuffStatValuesToString(BuffNames buffName, int grade, int level)
        {
            if (buffName == BuffNames.None)
            {
                return null;
            }

            Data.BuffData buffData = Data.JsonDataManager.FindBuffDataClone(buffName);
            if (buffData == null)
            {
                return null;
            }

            // The data arrays are indexed by i, so DefaultValues, LevelValues and GradeValues must
            // be at least as long as Stats wherever their branch runs.
            if (buffData.Stats.Length == 0)
            {
                return null;
            }

            // A None first stat is treated as the buff having no stats at all.
            if (buffData.Stats[0] == StatNames.None)
            {
                return null;
            }

            List<float> datas = new List<float>();

            for (int i = 0; i < buffData.Stats.Length; i++)
            {
                if (buffData.Stats[i] != StatNames.None)
                {
                    float defaultValue = buffData.DefaultValues[i];
                    if (level > 1)
                    {
                        // With default 0.1, level value 0.02, grade value 0.05, level 3 and grade
                        // 2, the value is 0.1 + 0.04 + 0.1 = 0.24.
                        defaultValue += buffData.LevelValues[i] * (level - 1);
                    }
                    if (grade > 0)
                    {
                        defaultValue += buffData.GradeValues[i] * grade;
                    }

                    Data.StatData statData = Data.JsonDataManager.FindStatDataClone(buffData.Stats[i]);
                    if (statData != null)
                    {
                        // Percent-form stats are scaled for display, so 0.24 becomes 24. Stats
                        // with no stat data are dropped, so the result can be shorter than Stats.
                        if (statData.Form == StatForm.Percent)
                        {
                            datas.Add(defaultValue * 100);
                        }
                        else
                        {
                            datas.Add(defaultValue);
                        }
                    }
                }
            }
            return datas.ToArray();
        }

        /// <summary> 버프 스탯 가져오기. </summary>
        public static float[] GetBuffStatValues(BuffNames buffName, int grade, int level)
        {
            if (buffName == BuffNames.None)
            {
                return null;
            }

            Data.BuffData buffData = Data.JsonDataManager.FindBuffDataClone(buffName);
            if (buffData == null)
            {
                return null;
            }

            if (buffData.Stats.Length == 0)
            {
                return null;
            }

            if (buffData.Stats[0] == StatNames.None)
            {
                return null;
            }

            List<float> datas = new List<float>();

            for (int i = 0; i < buffData.Stats.Length; i++)
            {
                if (buffData.Stats[i] != StatNames.None)
                {
                    float defaultValue = buffData.DefaultValues[i];
                    if (level > 1)
                    {
                        defaultValue += buffData.LevelValues[i] * (level - 1);
                    }
                    if (grade > 0)
                    {
                        defaultValue += buffData.GradeValues[i] * grade;
                    }

                    Data.StatData statData = Data.JsonDataManager.FindStatDataClone(buffData.Stats[i]);
                    if (statData != null)
                    {
                        // Same formula as above, but the value is kept as stored, with no percent
                        // scaling.
                        datas.Add(defaultValue);
                    }
                }
            }

            return datas.ToArray();
        }
    }
}
