/*
 * Holds one drone table row: character name, grade, maximum level, passive, buff, and a price in a
 * currency that is read-only in the inspector. ParseData derives TID from Name for GetKey, and
 * Clone copies every field.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 드론 데이터
	/// </summary>
	[Serializable]
	public class DroneData : IData<int> {

		public int TID;
		public CharacterNames Name;
		public Grades Grade;
		public int MaxLevel;
		public PassiveNames Passive;
		public BuffNames Buff;
		[ReadOnly]
		public CurrencyNames Currency;
		public int Price;

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
		}

		public DroneData Clone() {
			DroneData clone = new DroneData() {
				TID = TID,
				Name = Name,
				Grade = Grade,
				Passive = Passive,
				Buff = Buff,
				MaxLevel = MaxLevel,
				Currency = Currency,
				Price = Price,
			};

			return clone;
		}
	}
}
