/*
 * Holds one gear row: grade, passives, buffs, maximum level, active count and cooldown, price and
 * a block flag. ParseData derives TID from Name and parses Passive_ and Buff_ into the Passives
 * and Buffs arrays.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 장비 데이터
	/// </summary>
	[Serializable]
	public class GearData : IData<int> {

		public int TID;
		public GearNames Name;
		public Grades Grade;
		public PassiveNames[] Passives;
		public BuffNames[] Buffs;
		public int MaxLevel;
		public int ActiveCount;
		public float ActiveCooldown;

		[ReadOnly]
		public CurrencyNames Currency;
		public int Price;
		public bool IsBlock;
		public string Passive_;
		public string Buff_;

		public GearData() {
			Passives = new PassiveNames[1];
			Buffs = new BuffNames[1];
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			Passives = DataConverter.ToEnumArray(Passive_, new PassiveNames[1]);
			Buffs = DataConverter.ToEnumArray(Buff_, new BuffNames[1]);
		}

		/// <summary>
		/// The clone shares the Passives and Buffs arrays by reference and does not copy the raw
		/// Passive_ and Buff_ strings.
		/// </summary>
		public GearData Clone() {
			GearData clone = new GearData() {
				TID = TID,
				Name = Name,
				Grade = Grade,
				Passives = Passives,
				Buffs = Buffs,
				MaxLevel = MaxLevel,
				ActiveCount = ActiveCount,
				ActiveCooldown = ActiveCooldown,
				Currency = Currency,
				Price = Price,
				IsBlock = IsBlock,
			};

			return clone;
		}
	}
}
