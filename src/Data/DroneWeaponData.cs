/*
 * Holds one drone weapon row: weapon name, grade, and a price in a currency shown read-only in the
 * inspector. ParseData derives TID from Name, and Clone copies all five fields.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 드론 무기 데이터
	/// </summary>
	[Serializable]
	public class DroneWeaponData : IData<int> {

		public int TID;
		public WeaponNames Name;
		public Grades Grade;
		[ReadOnly]
		public CurrencyNames Currency;
		public int Price;

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
		}

		public DroneWeaponData Clone() {
			DroneWeaponData clone = new DroneWeaponData() {
				TID = TID,
				Name = Name,
				Grade = Grade,
				Currency = Currency,
				Price = Price,
			};

			return clone;
		}
	}
}
