/*
 * Holds one risk-level row: its number, the time until the next level and the level range in which
 * elites may appear.
 */
using System;

namespace ObmeRix.Data
{
    [Serializable]
    public class RiskLevelData : IData<int>
    {
        public int TID;                             // 번호
        public float TimeToNextLevel;               // 다음 레벨까지의 시간
        public int AppearEliteMinLevel;             // 출현 가능 위험도 레벨 최소
        public int AppearEliteMaxLevel;             // 출현 가능 위험도 레벨 최대

        public int GetKey()
        {
            return TID;
        }

        /// <summary>
        /// Does nothing, so TID stays as loaded and GetKey returns it directly; Clone copies all
        /// four fields.
        /// </summary>
        public void ParseData()
        {
        }

        public RiskLevelData Clone()
        {
            var clone = new RiskLevelData
            {
                TID = TID,
                TimeToNextLevel = TimeToNextLevel,
                AppearEliteMinLevel = AppearEliteMinLevel,
                AppearEliteMaxLevel = AppearEliteMaxLevel,
            };

            return clone;
        }
    }
}
