/*
 * Holds one named game constant as a float value, keyed by TID, which ParseData derives from Name;
 * Clone copies all three fields.
 */
using Sirenix.OdinInspector;
using System;
namespace ObmeRix.Data {

	/// <summary>
	/// 게임 상수 데이터
	/// </summary>
	[Serializable]
	public class GameConstantData : IData<int> {

		public int TID;
		public GameConstantNames Name;
		public float Value;

		public GameConstantData() {
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			return;
		}

		public GameConstantData Clone() {
			GameConstantData clone = new GameConstantData() {
				TID = TID,
				Name = Name,
				Value = Value,
			};

			return clone;
		}
	}
}
