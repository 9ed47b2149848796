/*
 * One row of elite skill data, keyed by TID through IData<int>. ParseData sets TID from Name and
 * turns the Passive_ and Buff_ strings into enum arrays. Clone makes a new object that shares
 * those arrays.
 */
using System;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class EliteSkillData : IData<int>
    {
        public int TID;
        public EliteSkillNames Name;

        public PassiveNames[] Passives;
        public BuffNames[] Buffs;

        public bool IsBlock;

        public string Passive_;
        public string Buff_;

        /// <summary>
        /// One default-valued element in each array keeps both fields non-null until ParseData
        /// replaces them.
        /// </summary>
        public EliteSkillData()
        {
            this.Passives = new PassiveNames[1];
            this.Buffs = new BuffNames[1];
        }

        public int GetKey()
        {
            return this.TID;
        }

        public void ParseData()
        {
            this.TID = this.Name.Enum32ToInt();

            this.Passives = DataConverter.ToEnumArray(this.Passive_, new PassiveNames[1]);
            this.Buffs = DataConverter.ToEnumArray(this.Buff_, new BuffNames[1]);
        }

        /// <summary>
        /// The string fields are not copied, so the clone carries only the parsed values. Its
        /// arrays are the same objects as the original's.
        /// </summary>
        public EliteSkillData Clone()
        {
            return new EliteSkillData()
            {
                TID = this.TID,
                Name = this.Name,
                Passives = this.Passives,
                Buffs = this.Buffs,
                IsBlock = this.IsBlock,
            };
        }
    }
}
