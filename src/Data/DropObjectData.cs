/*
 * Describes what one drop object can spawn, as five drop slots plus a gacha flag; each slot has a
 * drop type, currency, spawn count, total value and probability. Loaded data fills the numbered
 * slot fields. ParseData derives TID from Name and packs those slots into five parallel arrays,
 * and that array form is what Clone carries.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 드롭 오브젝트 드롭 정보
	/// </summary>
	[Serializable]
	public class DropObjectData : IData<int> {

		public int TID;
		public DropObjectNames Name;
		public bool UseGacha;

		/// <summary>
		/// These are parallel arrays of five entries, where index i holds slot i+1 in every array;
		/// for example, Types[0], Currencies[0], SpawnCounts[0], TotalValues[0] and
		/// Probabilities[0] together describe slot 1.
		/// </summary>
		[FoldoutGroup("드롭 아이템")]
		public DropObjectTypes[] Types;

		[FoldoutGroup("드롭 아이템")]
		public CurrencyNames[] Currencies;

		[FoldoutGroup("드롭 아이템")]
		public int[] SpawnCounts;

		[FoldoutGroup("드롭 아이템")]
		public int[] TotalValues;

		[FoldoutGroup("드롭 아이템")]
		public float[] Probabilities;

		/// <summary>
		/// These are the numbered per-slot fields as loaded, grouped under a foldout in the
		/// inspector; they are read only when the constructor or ParseData builds the arrays.
		/// </summary>
		[FoldoutGroup("데이터"), SerializeField]
		public DropObjectTypes Type1;

		[FoldoutGroup("데이터"), SerializeField]
		public DropObjectTypes Type2;

		[FoldoutGroup("데이터"), SerializeField]
		public DropObjectTypes Type3;

		[FoldoutGroup("데이터"), SerializeField]
		public DropObjectTypes Type4;

		[FoldoutGroup("데이터"), SerializeField]
		public DropObjectTypes Type5;

		[FoldoutGroup("데이터"), SerializeField]
		public CurrencyNames Currency1;

		[FoldoutGroup("데이터"), SerializeField]
		public CurrencyNames Currency2;

		[FoldoutGroup("데이터"), SerializeField]
		public CurrencyNames Currency3;

		[FoldoutGroup("데이터"), SerializeField]
		public CurrencyNames Currency4;

		[FoldoutGroup("데이터"), SerializeField]
		public CurrencyNames Currency5;

		[FoldoutGroup("데이터"), SerializeField]
		public int SpawnCount1;

		[FoldoutGroup("데이터"), SerializeField]
		public int SpawnCount2;

		[FoldoutGroup("데이터"), SerializeField]
		public int SpawnCount3;

		[FoldoutGroup("데이터"), SerializeField]
		public int SpawnCount4;

		[FoldoutGroup("데이터"), SerializeField]
		public int SpawnCount5;

		[FoldoutGroup("데이터"), SerializeField]
		public int TotalValue1;

		[FoldoutGroup("데이터"), SerializeField]
		public int TotalValue2;

		[FoldoutGroup("데이터"), SerializeField]
		public int TotalValue3;

		[FoldoutGroup("데이터"), SerializeField]
		public int TotalValue4;

		[FoldoutGroup("데이터"), SerializeField]
		public int TotalValue5;

		[FoldoutGroup("데이터"), SerializeField]
		public float Probability1;

		[FoldoutGroup("데이터"), SerializeField]
		public float Probability2;

		[FoldoutGroup("데이터"), SerializeField]
		public float Probability3;

		[FoldoutGroup("데이터"), SerializeField]
		public float Probability4;

		[FoldoutGroup("데이터"), SerializeField]
		public float Probability5;

		/// <summary>
		/// The arrays built here take the slot fields before any data is loaded, so each holds five
		/// default values until ParseData runs; for example, SpawnCounts is {0, 0, 0, 0, 0}.
		/// </summary>
		public DropObjectData() {
			Types = new DropObjectTypes[] { Type1, Type2, Type3, Type4, Type5 };
			Currencies = new CurrencyNames[] { Currency1, Currency2, Currency3, Currency4, Currency5 };
			SpawnCounts = new int[] { SpawnCount1, SpawnCount2, SpawnCount3, SpawnCount4, SpawnCount5 };
			TotalValues = new int[] { TotalValue1, TotalValue2, TotalValue3, TotalValue4, TotalValue5 };
			Probabilities = new float[] { Probability1, Probability2, Probability3, Probability4, Probability5 };
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);

			// The order 1 to 5 fixes each slot's array index, so reordering only one of these
			// lines would pair values from different slots.
			Types = new DropObjectTypes[] { Type1, Type2, Type3, Type4, Type5 };
			Currencies = new CurrencyNames[] { Currency1, Currency2, Currency3, Currency4, Currency5 };
			SpawnCounts = new int[] { SpawnCount1, SpawnCount2, SpawnCount3, SpawnCount4, SpawnCount5 };
			TotalValues = new int[] { TotalValue1, TotalValue2, TotalValue3, TotalValue4, TotalValue5 };
			Probabilities = new float[] { Probability1, Probability2, Probability3, Probability4, Probability5 };

			return;
		}

		/// <summary>
		/// Only TID, Name, UseGacha and the arrays are copied, and the arrays by reference, so the
		/// clone shares them with the source.
		/// </summary>
		public DropObjectData Clone() {
			DropObjectData clone = new DropObjectData() {
				TID = TID,
				Name = Name,
				UseGacha = UseGacha,
				Types = Types,
				Currencies = Currencies,
				SpawnCounts = SpawnCounts,
				TotalValues = TotalValues,
				Probabilities = Probabilities,
			};
			return clone;
		}
	}
}
