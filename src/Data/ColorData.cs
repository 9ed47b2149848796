/*
 * Holds one color table row: type, timing mode, priority, a hex color with alpha and intensity,
 * and duration, interval and rest times. ParseData derives TID from Name and builds the Color
 * value from Hex and Alpha.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 색상 데이터
	/// </summary>
	[Serializable]
	public class ColorData : IData<int> {

		[Title("기본")]
		public int TID;
		public ColorNames Name;
		public ColorTypes Type;
		public ColorTimes Times;
		public int Priority;

		[Title("색상")]
		[ReadOnly]
		public Color Color;
		public string Hex;
		public float Alpha;
		public float Intensity;

		[Title("지속")]
		public float Duration;
		public float Interval;
		public float RestTime;

		public int GetKey() {
			return TID;
		}

		/// <summary>
		/// 테이블 데이터 체계에 맞추어 ID 값을 Enum → int 형식으로 변형
		/// </summary>
		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			// Color is read-only in the inspector because it is recomputed here, so a change to
			// Hex or Alpha has no effect on Color until ParseData runs again.
			Color = ColorEx.HexToColor(Hex, Alpha);
		}

		public ColorData Clone() {
			ColorData clone = new ColorData() {
				TID = TID,
				Name = Name,
				Type = Type,
				Times = Times,
				Priority = Priority,
				Color = Color,
				Hex = Hex,
				Alpha = Alpha,
				Intensity = Intensity,
				Duration = Duration,
				Interval = Interval,
				RestTime = RestTime,
			};

			return clone;
		}
	}
}
