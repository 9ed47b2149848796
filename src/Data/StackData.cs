/*
 * Holds one stack definition: timing, maximum count, what happens at the maximum, and the buff and
 * hitmark tied to stack usage. ParseData only derives TID from Name, which GetKey returns; Clone
 * copies every field.
 */
using System;

namespace ObmeRix.Data
{
    [Serializable]
    public class StackData : IData<int>
    {
        public int TID;
        public CoreTypes CoreType;
        public StackNames Name;
        public float Duration;
        public float Interval;
        public float Cooldown;                  // 지속시간이 끝난 뒤 적용되는 쿨타임
        public int MaxCount;

        public StackResults MaxResult;          // 최대치 도달 결과

        public BuffNames Buff;                  // 부여할 버프
        public int BuffStackCount;              // 버프를 변경할 스택 사용량

        public HitmarkNames AttackHitmark;      // 피격할 공격의 히트마크
        public int AttackStackCount;            // 공격할 스택 사용량

        public int GetKey()
        {
            return TID;
        }

        public void ParseData()
        {
            // Replaces the loaded TID, so the key follows Name once parsing has run.
            TID = BitConvert.Enum32ToInt(Name);
        }

        /// <summary>
        /// Every field is a value type, so the clone is fully independent of the source.
        /// </summary>
        public StackData Clone()
        {
            var clone = new StackData
            {
                TID = TID,
                CoreType = CoreType,
                Name = Name,
                Duration = Duration,
                Interval = Interval,
                Cooldown = Cooldown,
                MaxCount = MaxCount,

                MaxResult = MaxResult,

                Buff = Buff,
                BuffStackCount = BuffStackCount,

                AttackHitmark = AttackHitmark,
                AttackStackCount = AttackStackCount
            };

            return clone;
        }
    }
}
