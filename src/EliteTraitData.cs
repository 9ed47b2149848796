/*
 * One row of elite trait data, keyed by TID through IData<int>. ParseData derives TID from Name
 * and parses the Passive_ and Buff_ strings into enum arrays. Clone produces a new object that
 * shares those arrays.
 */
using System;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class EliteTraitData : IData<int>
    {
        public int TID;
        public EliteTraitNames Name;

        public PassiveNames[] Passives;
        public BuffNames[] Buffs;

        public bool IsBlock;

        public string Passive_;
        public string Buff_;

        /// <summary>
        /// Each array starts with one element of the enum's default value, so neither field is null
        /// before ParseData runs.
        /// </summary>
        public EliteTraitData()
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
        /// Passive_ and Buff_ stay null on the copy. Passives and Buffs point to the same arrays as
        /// the original's.
        /// </summary>
        public EliteTraitData Clone()
        {
            return new EliteTraitData()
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
