/*
 * Holds one stat definition: how it modifies values, its form, default value, optional random
 * range and the attack methods it applies to. ParseData derives TID from Name and turns
 * ApplyAttackMethodString into ApplyAttackMethods, which GetKey and users of the array depend on.
 */
using System;

namespace ObmeRix.Data
{
    [Serializable]
    public class StatData : IData<int>
    {
        public int TID;                             // 번호
        public StatNames Name;                      // 이름
        public StatModType StatMod;                 // 스탯 수식 종류
        public StatForm Form;                       // 스탯 형태

        public AttackMethods[] ApplyAttackMethods;  // 적용되는 공격 방식들
        public bool IsDefaultStat;                  // 기본 스탯인가?

        public float DefaultValue;                  // 기본 값

        public bool UseRange;                       // 범위 랜덤 값을 사용하는 스탯
        public float MinValue;                      // 최소 값
        public float MaxValue;                      // 최대 값

        public string ApplyAttackMethodString;

        /// <summary>
        /// Starts ApplyAttackMethods as a one-element array with the default AttackMethods value so
        /// it is non-null before parsing.
        /// </summary>
        public StatData()
        {
            ApplyAttackMethods = new AttackMethods[1];
        }

        public int GetKey()
        {
            return TID;
        }

        public void ParseData()
        {
            TID = BitConvert.Enum32ToInt(Name);
            ApplyAttackMethods = DataConverter.ToEnumArray(ApplyAttackMethodString, new AttackMethods[1]);
        }

        /// <summary>
        /// The clone shares the ApplyAttackMethods array with the source and leaves
        /// ApplyAttackMethodString unset.
        /// </summary>
        public StatData Clone()
        {
            StatData clone = new StatData
            {
                TID = TID,
                Name = Name,
                StatMod = StatMod,

                Form = Form,
                ApplyAttackMethods = ApplyAttackMethods,
                IsDefaultStat = IsDefaultStat,
                DefaultValue = DefaultValue,

                UseRange = UseRange,
                MinValue = MinValue,
                MaxValue = MaxValue
            };

            return clone;
        }
    }
}
