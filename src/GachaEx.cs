/*
 * Draws a random grade for a gacha by walking its per-grade weights as a cumulative distribution
 * against Random.value. The index where the running sum first reaches the roll is converted to a
 * Grades value.
 */
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    public static class GachaEx
    {
        /// <summary>
        /// 가챠 등급 뽑기
        /// </summary>
        public static Grades GachaGrade(this GachaNames gachaName)
        {
            GachaData gachaData = JsonDataManager.FindGachaDataClone(gachaName);
            float randomPercent = Random.value;
            float percentStack = 0.0f;
            for (int i = 0; i < gachaData.Grades.Length; i++)
            {
                percentStack += gachaData.Grades[i];
                // Example: weights [0.6, 0.3, 0.1] and a roll of 0.75 pass 0.6, then hit 0.9,
                // giving index 1. If the weights sum below the roll, Normal is returned.
                if (randomPercent <= percentStack)
                {
                    return BitConvert.IntToEnum32<Grades>(i);
                }
            }

            return Grades.Normal;
        }
        /// <summary>
        /// 가챠 등급 뽑기, minGrade를 최소 등급으로 설정 가능
        /// </summary>
        public static Grades GachaGrade(this GachaNames gachaName, int minGrade)
        {
            GachaData gachaData = JsonDataManager.FindGachaDataClone(gachaName);
            float randomPercent = Random.value;
            float percentStack = 0.0f;
            for (int i = 0; i < gachaData.Grades.Length; i++)
            {
                // Grades below minGrade are skipped and their weights dropped, not redistributed,
                // so a roll above the remaining sum falls back to minGrade. With the weights above
                // and minGrade 1, the sum tops out at 0.4.
                if (i >= minGrade)
                {
                    percentStack += gachaData.Grades[i];
                    if (randomPercent <= percentStack)
                    {
                        return BitConvert.IntToEnum32<Grades>(i);
                    }
                }
            }

            return BitConvert.IntToEnum32<Grades>(minGrade);
        }
        public static Grades GachaGrade(this GachaNames gachaName, int minGrade, float addEpicRate)
        {
            GachaData gachaData = JsonDataManager.FindGachaDataClone(gachaName);
            float randomPercent = Random.value;
            float percentStack = 0.0f;
            for (int i = 0; i < gachaData.Grades.Length; i++)
            {
                Grades grade = BitConvert.IntToEnum32<Grades>(i);
                if (i >= minGrade)
                {
                    percentStack += gachaData.Grades[i];
                    if (grade == Grades.Epic)
                    {
                        // addEpicRate widens only the Epic band and shifts every later grade's
                        // band up by the same amount.
                        percentStack += addEpicRate;
                    }

                    if (randomPercent <= percentStack)
                    {
                        return BitConvert.IntToEnum32<Grades>(i);
                    }
                }
            }
            return BitConvert.IntToEnum32<Grades>(minGrade);
        }
    }
}
