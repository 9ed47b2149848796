/*
 * Describes one push effect: its subject, whether it deals damage, and its linked stats, buff and
 * trail. It also holds a direction and X/Y velocity, optional gravity, per-axis acceleration,
 * friction, air resistance, timing, and wall, ground and platform options. ParseData derives TID
 * from Name, packs the velocity into ForceVelocity and parses the stat string, and Clone copies
 * these derived forms.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace ObmeRix.Data {

	/// <summary>
	/// 밀리는 효과 데이터
	/// </summary>
	[Serializable]
	public class ForceVelocityData : IData<int> {

		[HorizontalGroup("TID"), LabelWidth(120)]
		public int TID;

		[Title("기본 정보")]
		public FVNames Name;
		public FVSubjects Subject;
		public bool IsDamage;
		public BuffApplications Application;
		public StatNames[] Stats;
		public string Stat_;
		public BuffNames Buff;
		public CharacterTrailNames Trail;
		public int Priority;

		[Title("밀리는 효과 설정")]
		public FVDirections Direction;
		public float VelocityX;
		public float VelocityY;

		/// <summary>
		/// ParseData builds this from VelocityX and VelocityY, and it is read-only in the
		/// inspector.
		/// </summary>
		[ReadOnly]
		public Vector3 ForceVelocity;

		/// <summary>
		/// Each Use flag shares an inspector row with its values, and ShowIf hides those values
		/// while the flag is off; the values stay serialized either way.
		/// </summary>
		[HorizontalGroup("UseGravity"), LabelWidth(120)]
		public bool UseGravity;
		[HorizontalGroup("UseGravity"), ShowIf("UseGravity")]
		public bool UseCustomGravity;
		[HorizontalGroup("UseGravity"), ShowIf("UseGravity"), LabelWidth(40)]
		public float Gravity;
		[HorizontalGroup("UseAccelerationX"), LabelWidth(120)]
		public bool UseAccelerationX;
		[HorizontalGroup("UseAccelerationY"), LabelWidth(120)]
		public bool UseAccelerationY;
		[HorizontalGroup("UseAccelerationX"), ShowIf("UseAccelerationX")]
		public float AccelerationX;
		[HorizontalGroup("UseAccelerationY"), ShowIf("UseAccelerationY")]
		public float AccelerationY;
		[HorizontalGroup("UseFriction"), LabelWidth(120)]
		public bool UseForceFriction;
		[HorizontalGroup("UseFriction"), ShowIf("UseForceFriction")]
		public float Friction;
		[HorizontalGroup("UseAirResist")]
		public bool UseAirResist;
		[HorizontalGroup("UseAirResist"), ShowIf("UseAirResist"), LabelWidth(45)]
		public float AirResist;
		[HorizontalGroup("UseAirResist"), ShowIf("UseAirResist")]
		public float AirResistFlyingMonster;

		[Title("시간 설정")]
		public float Delay;
		public float Duration;

		[Title("옵션")]
		public bool DirectionalFacing;
		public bool ReverseDirectionalFacing;
		public bool StopXOnHitWall;
		public bool StopXOnHitGround;
		public bool StopYOnHitGround;
		public bool IgnorePlatform;
		public bool IgnoreCharacterInAir;

		/// <summary>
		/// Stats starts as a single StatNames.None, which is the same array ParseData passes as the
		/// second argument.
		/// </summary>
		public ForceVelocityData() {
			Stats = new StatNames[] { StatNames.None };
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			// Z stays at zero, so VelocityX 5 and VelocityY 2 give (5, 2, 0).
			ForceVelocity = new Vector3(VelocityX, VelocityY);
			// Stat_ holds the raw stat list that becomes Stats.
			Stats = DataConverter.ToEnumArray(Stat_, new StatNames[] { StatNames.None });
		}

		/// <summary>
		/// The clone gets ForceVelocity and the parsed Stats array, shared by reference, but not
		/// VelocityX, VelocityY or Stat_.
		/// </summary>
		public ForceVelocityData Clone() {
			ForceVelocityData clone = new ForceVelocityData() {
				TID = TID,
				Name = Name,
				Subject = Subject,
				IsDamage = IsDamage,
				Priority = Priority,
				Delay = Delay,
				Duration = Duration,
				Application = Application,
				Stats = Stats,
				Buff = Buff,
				Trail = Trail,
				Direction = Direction,
				ForceVelocity = ForceVelocity,
				UseGravity = UseGravity,
				UseCustomGravity = UseCustomGravity,
				Gravity = Gravity,
				UseAccelerationX = UseAccelerationX,
				UseAccelerationY = UseAccelerationY,
				AccelerationX = AccelerationX,
				AccelerationY = AccelerationY,
				UseForceFriction = UseForceFriction,
				Friction = Friction,
				UseAirResist = UseAirResist,
				AirResist = AirResist,
				AirResistFlyingMonster = AirResistFlyingMonster,
				DirectionalFacing = DirectionalFacing,
				ReverseDirectionalFacing = ReverseDirectionalFacing,
				StopXOnHitWall = StopXOnHitWall,
				StopXOnHitGround = StopXOnHitGround,
				StopYOnHitGround = StopYOnHitGround,
				IgnorePlatform = IgnorePlatform,
				IgnoreCharacterInAir = IgnoreCharacterInAir,
			};

			return clone;
		}
	}
}
