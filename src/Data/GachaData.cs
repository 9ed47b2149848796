/*
 * Holds one gacha row of seven per-grade values, from Normal to Active, keyed by a TID derived
 * from Name. ParseData packs these values into the Grades array.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 뽑기 데이터
	/// </summary>
	[Serializable]
	public class GachaData : IData<int> {

		public int TID;
		public GachaNames Name;
		public float Normal;
		public float Rare;
		public float Epic;
		public float Legendary;
		public float Hero;
		public float Risk;
		public float Active;

		[ReadOnly]
		public float[] Grades;

		public GachaData() {
			// Grades has eight entries with slot 0 fixed at 0, so Normal sits at index 1 and
			// Active at index 7; until ParseData runs, all eight are zero.
			Grades = new float[] { 0f, Normal, Rare, Epic, Legendary, Hero, Risk, Active };
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			Grades = new float[] { 0f, Normal, Rare, Epic, Legendary, Hero, Risk, Active };
		}

		public GachaData Clone() {
			GachaData clone = new GachaData() {
				TID = TID,
				Name = Name,
				Normal = Normal,
				Rare = Rare,
				Epic = Epic,
				Legendary = Legendary,
				Hero = Hero,
				Risk = Risk,
				Active = Active,
				Grades = Grades
			};

			return clone;
		}
	}
}
