/*
 * Holds one attack-area table row: a hit shape given by area type, box size, radius and an
 * optional angle. GetKey returns TID, which ParseData derives from Name, and Clone copies every
 * field.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 공격 판정 데이터
	/// </summary>
	[Serializable]
	public class AttackableAreaData : IData<int> {

		public int TID;
		public HitmarkNames Name;
		public bool UseAngle;
		public float Angle;
		public HitmarkAreaTypes AreaType;
		public float BoxWidth;
		public float BoxHeight;
		public float Radius;

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			// TID is rebuilt from Name here, so GetKey reflects Name once ParseData has run.
			TID = BitConvert.Enum32ToInt(Name);
		}

		public AttackableAreaData Clone() {
			AttackableAreaData clone = new AttackableAreaData() {
				TID = TID,
				Name = Name,
				UseAngle = UseAngle,
				Angle = Angle,
				AreaType = AreaType,
				BoxWidth = BoxWidth,
				BoxHeight = BoxHeight,
				Radius = Radius
			};

			return clone;
		}
	}
}
