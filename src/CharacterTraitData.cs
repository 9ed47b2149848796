/*
 * One row of character trait data, keyed by TID through IData<int>. ParseData sets TID from Name
 * and turns the Passive_, Buff_ and Condition_ strings into enum arrays. GetKey returns whatever
 * TID holds at the time of the call. Clone copies the parsed fields into a new object.
 */
using System;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class CharacterTraitData : IData<int>
    {
        public int TID;
        public TraitNames Name;
        public CharacterTraitTypes Type;
        public CharacterNames Character;

        public PassiveNames[] Passives;
        public BuffNames[] Buffs;
        public TraitNames[] Conditions;

        public int Step;
        public int Column;

        public int UnlockCharacterLevel;
        public int MaxLevel;

        public bool IsBlock;

        public CurrencyNames Currency;
        public int Price;
        public int AddPrice;

        public string Passive_;
        public string Buff_;
        public string Condition_;

        /// <summary>
        /// Each array starts with a single element of the enum's default value, so the fields are
        /// never null before ParseData replaces them.
        /// </summary>
        public CharacterTraitData()
        {
            this.Passives = new PassiveNames[1];
            this.Buffs = new BuffNames[1];
            this.Conditions = new TraitNames[1];
        }

        public int GetKey()
        {
            return this.TID;
        }

        public void ParseData()
        {
            // TID is derived from Name, so any value already loaded into TID is overwritten here.
            this.TID = this.Name.Enum32ToInt();

            // Each call receives the text together with a new one-element array, and its result
            // replaces the array set in the constructor.
            this.Passives = DataConverter.ToEnumArray(this.Passive_, new PassiveNames[1]);
            this.Buffs = DataConverter.ToEnumArray(this.Buff_, new BuffNames[1]);
            this.Conditions = DataConverter.ToEnumArray(this.Condition_, new TraitNames[1]);
        }

        /// <summary>
        /// Shallow copy. The three arrays are shared with the original, so changing an element
        /// through one object shows in the other. Passive_, Buff_ and Condition_ are not copied and
        /// stay null on the copy.
        /// </summary>
        public CharacterTraitData Clone()
        {
            return new CharacterTraitData()
            {
                TID = this.TID,
                Name = this.Name,
                Type = this.Type,
                Character = this.Character,
                Passives = this.Passives,
                Buffs = this.Buffs,
                Conditions = this.Conditions,
                Step = this.Step,
                Column = this.Column,
                UnlockCharacterLevel = this.UnlockCharacterLevel,
                MaxLevel = this.MaxLevel,
                IsBlock = this.IsBlock,
                Currency = this.Currency,
                Price = this.Price,
                AddPrice = this.AddPrice,
            };
        }
    }
}
