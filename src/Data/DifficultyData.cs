/*
 * Holds one difficulty table row, a default value and an added value keyed by TID. Both ParseData
 * overloads return without changes, so TID keeps whatever value was loaded.
 */
using Sirenix.OdinInspector;
using System;
namespace ObmeRix.Data {

	/// <summary>
	/// 난이도 데이터
	/// </summary>
	[Serializable]
	public class DifficultyData : IData<int> {

		public int TID;
		public DifficultyNames Name;
		public float DefaultValue;
		public float AddValue;

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			return;
		}

		public void ParseData(DataConvertValidator convertValidator) {
			return;
		}

		public DifficultyData Clone() {
			DifficultyData clone = new DifficultyData() {
				TID = TID,
				Name = Name,
				DefaultValue = DefaultValue,
				AddValue = AddValue,
			};

			return clone;
		}
	}
}
