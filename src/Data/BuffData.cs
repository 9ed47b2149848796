/*
 * Describes one buff table row: status and crowd-control flags, timing and chance, immunities and
 * linked buffs, stacking rules, up to three stat modifiers, and hitmark, stack, sound, VFX, trail
 * and color references. Loaded values arrive in the numbered stat fields and the two raw immune
 * strings. ParseData then derives TID from Name and rebuilds the immunity arrays and the four
 * parallel stat arrays from those fields. GetKey returns that TID, and Clone copies the parsed
 * form rather than the raw fields.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 버프 데이터
	/// </summary>
	[Serializable]
	public class BuffData : IData<int> {

		[Title("기본")]
		public int TID;
		public BuffNames Name;

		[Title("상태")]
		public bool IsStatusEffect;
		public bool IsCrowdControl;

		[Title("지속시간")]
		public BuffTimes Time;
		public BuffApplications Application;
		public float Probability;

		[Title("연관")]
		public BuffNames[] ImmuneBuffs;
		public FVNames[] ImmuneFVs;
		public BuffNames ReleaseAddBuff;
		public BuffNames ReleaseRemoveBuff;
		public BuffNames Incompatible;

		[Title("중첩")]
		public int Priority;
		public int MaxLevel;
		public bool IsInheritLevel;

		[Title("레벨")]
		public float Interval;
		public float Duration;
		public float LevelDuration;

		/// <summary>
		/// There are three stat slots, and slot N pairs StatNameN with DefaultValueN, LevelValueN
		/// and GradeValueN; each HorizontalGroup name puts one slot on a single inspector row.
		/// </summary>
		[Title("스탯")]
		[HorizontalGroup("Value1"), LabelWidth(70)]
		public StatNames StatName1;
		[HorizontalGroup("Value2"), LabelWidth(70)]
		public StatNames StatName2;
		[HorizontalGroup("Value3"), LabelWidth(70)]
		public StatNames StatName3;

		[HorizontalGroup("Value1"), LabelWidth(60)]
		public float DefaultValue1;
		[HorizontalGroup("Value2"), LabelWidth(60)]
		public float DefaultValue2;
		[HorizontalGroup("Value3"), LabelWidth(60)]
		public float DefaultValue3;

		[HorizontalGroup("Value1")]
		public float LevelValue1;
		[HorizontalGroup("Value2")]
		public float LevelValue2;
		[HorizontalGroup("Value3")]
		public float LevelValue3;

		[HorizontalGroup("Value1")]
		public float GradeValue1;
		[HorizontalGroup("Value2")]
		public float GradeValue2;
		[HorizontalGroup("Value3")]
		public float GradeValue3;

		/// <summary>
		/// These are parallel arrays built from the numbered slots, with index 0 holding slot 1, so
		/// Stats[1], DefaultValues[1], LevelValues[1] and GradeValues[1] all describe StatName2's
		/// modifier. They are read-only in the inspector because ParseData overwrites them.
		/// </summary>
		[ReadOnly]
		public StatNames[] Stats;
		[ReadOnly]
		public float[] DefaultValues;
		[ReadOnly]
		public float[] LevelValues;
		[ReadOnly]
		public float[] GradeValues;

		[Title("효과")]
		public HitmarkNames ActivateHitmark;
		public HitmarkNames DeactivateHitmark;
		public bool UseStack;
		public StackNames StackName;
		public CoreTypes Core;
		public string ApplySFX;
		public string DeactiveSFX;

		[Title("캐릭터 이펙트")]
		public CharacterFXTypes CharacterVFX;
		public CoreAttackMethods EnchantCoreVFX;

		[Title("VFX")]
		public string ActivateVFX;
		public string ApplyVFX;
		public string DeactiveVFX;
		public string LevelUpVFX;

		[Title("Trail")]
		public CharacterTrailNames ActivateTrail;

		[Title("Renderer")]
		public ColorNames RendererColor;

		/// <summary>
		/// These are the raw immunity lists as loaded; ParseData turns them into ImmuneBuffs and
		/// ImmuneFVs.
		/// </summary>
		public string ImmuneBuff_;
		public string ImmuneFV_;

		/// <summary>
		/// Every array gets a value before any data is loaded. The stat arrays built here capture
		/// the slot fields while they still hold defaults, so they carry real values only after
		/// ParseData.
		/// </summary>
		public BuffData() {
			ImmuneBuffs = new BuffNames[1];
			ImmuneFVs = new FVNames[1];
			Stats = new StatNames[] { StatName1, StatName2, StatName3 };
			DefaultValues = new float[] { DefaultValue1, DefaultValue2, DefaultValue3 };
			LevelValues = new float[] { LevelValue1, LevelValue2, LevelValue3 };
			GradeValues = new float[] { GradeValue1, GradeValue2, GradeValue3 };
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			// Each immunity list passes a one-element array as the second argument, which is the
			// same shape the constructor sets up.
			ImmuneBuffs = DataConverter.ToEnumArray(ImmuneBuff_, new BuffNames[1]);
			ImmuneFVs = DataConverter.ToEnumArray(ImmuneFV_, new FVNames[1]);
			Stats = new StatNames[] { StatName1, StatName2, StatName3 };
			DefaultValues = new float[] { DefaultValue1, DefaultValue2, DefaultValue3 };
			LevelValues = new float[] { LevelValue1, LevelValue2, LevelValue3 };
			GradeValues = new float[] { GradeValue1, GradeValue2, GradeValue3 };
		}

		/// <summary>
		/// Clone copies the parsed arrays by reference, so source and clone share them, and it
		/// copies neither the numbered stat fields nor the raw immune strings.
		/// </summary>
		public BuffData Clone() {
			BuffData clone = new BuffData() {
				TID = TID,
				Name = Name,
				IsStatusEffect = IsStatusEffect,
				IsCrowdControl = IsCrowdControl,
				Time = Time,
				Application = Application,
				Probability = Probability,
				ImmuneBuffs = ImmuneBuffs,
				ImmuneFVs = ImmuneFVs,
				ReleaseAddBuff = ReleaseAddBuff,
				ReleaseRemoveBuff = ReleaseRemoveBuff,
				Incompatible = Incompatible,
				Priority = Priority,
				MaxLevel = MaxLevel,
				IsInheritLevel = IsInheritLevel,
				Duration = Duration,
				LevelDuration = LevelDuration,
				Interval = Interval,
				Stats = Stats,
				DefaultValues = DefaultValues,
				LevelValues = LevelValues,
				GradeValues = GradeValues,
				ActivateHitmark = ActivateHitmark,
				DeactivateHitmark = DeactivateHitmark,
				UseStack = UseStack,
				StackName = StackName,
				Core = Core,
				ApplySFX = ApplySFX,
				DeactiveSFX = DeactiveSFX,
				CharacterVFX = CharacterVFX,
				EnchantCoreVFX = EnchantCoreVFX,
				ActivateVFX = ActivateVFX,
				ApplyVFX = ApplyVFX,
				DeactiveVFX = DeactiveVFX,
				LevelUpVFX = LevelUpVFX,
				ActivateTrail = ActivateTrail,
				RendererColor = RendererColor,
			};

			return clone;
		}
	}
}
