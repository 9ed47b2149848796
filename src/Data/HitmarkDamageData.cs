/*
 * Holds the damage part of a hitmark: base, per-grade and per-level damage, a proportional hitmark
 * and value, and the layers it can damage. ParseData derives TID, parses the grade damages and
 * builds DamageLayer from DamageMask. Clone produces a HitmarkData holding these fields, with
 * ProportionalDamage stored as ProportionalValue.
 */
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 공격 판정 데미지 데이터
	/// </summary>
	[Serializable]
	public class HitmarkDamageData : IData<int> {

		public int TID;
		public HitmarkNames Name;
		public LayerMask DamageLayer;
		public int Damage;
		public int[] GradeAddDamages;
		public int LevelAddDamage;
		public HitmarkNames ProportionalHitmark;
		public float ProportionalDamage;
		public string DamageMask;
		public string CharacterName_;
		public string GradeAddDamage_;
		public string AddInterval_;

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			GradeAddDamages = DataConverter.ToIntArray(GradeAddDamage_, new int[1]);

			// DamageMask is parsed into GameMasks values with GameMasks.None as the second
			// argument, and ConcatMask combines them into one LayerMask.
			GameMasks[] enemyMasks = DataConverter.ToEnumArray(DamageMask, new GameMasks[] { GameMasks.None });
			DamageLayer = GameLayer.Mask.ConcatMask(enemyMasks);
		}

		public HitmarkData Clone() {
			HitmarkData clone = new HitmarkData() {
				TID = TID,
				Name = Name,
				DamageLayer = DamageLayer,
				Damage = Damage,
				GradeAddDamages = GradeAddDamages,
				LevelAddDamage = LevelAddDamage,
				ProportionalHitmark = ProportionalHitmark,
				ProportionalValue = ProportionalDamage,
			};

			return clone;
		}
	}
}
