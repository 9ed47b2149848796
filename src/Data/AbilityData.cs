using System;

namespace ObmeRix.Data
{
	/// <summary>
	/// The special abilities of one character (dash, forced jump, dive attack), keyed by the
	/// character's TID.
	/// </summary>
	[Serializable]
	public class AbilityData : IData<int>
	{
		public int TID;
		public CharacterNames Name;

		// Dash
		public bool UseDash;
		public AbilityConditions DashCondition;
		public float DashConditionDistance;
		public FVNames DashFV;
		public FVNames DashRollbackFV;
		public BuffNames DashBuff;
		public BuffNames DashRollbackBuff;
		public int DashCount;
		public float DashCooldown;
		public bool UseDashAttack;
		public bool UseDashFire;

		// Force Jump
		public bool UseForceJump;
		public FVNames[] ForceJumpFV;

		// Dive
		public bool UseDiveAttack;
		public FVNames DiveStartFV;
		public FVNames DiveAttackFV;
		public BuffNames[] DiveAttackBuffs;
		public int DiveManaCost;
		public string DiveVFX;

		/// <summary>
		/// Raw list columns; ParseData turns them into ForceJumpFV and DiveAttackBuffs.
		/// </summary>
		public string ForceJumpFV_;
		public string DiveAttackBuff_;

		public AbilityData()
		{
			ForceJumpFV = new FVNames[1];
			DiveAttackBuffs = new BuffNames[1];
		}

		public int GetKey()
		{
			return TID;
		}

		public void ParseData()
		{
			TID = BitConvert.Enum32ToInt(Name);
			ForceJumpFV = DataConverter.ToEnumArray(ForceJumpFV_, new FVNames[1]);
			DiveAttackBuffs = DataConverter.ToEnumArray(DiveAttackBuff_, new BuffNames[1]);
		}

		/// <summary>
		/// The arrays are shared with the clone.
		/// </summary>
		public AbilityData Clone()
		{
			AbilityData clone = new AbilityData()
			{
				TID = TID,
				Name = Name,
				UseDash = UseDash,
				DashCondition = DashCondition,
				DashConditionDistance = DashConditionDistance,
				DashFV = DashFV,
				DashRollbackFV = DashRollbackFV,
				DashBuff = DashBuff,
				DashRollbackBuff = DashRollbackBuff,
				DashCount = DashCount,
				DashCooldown = DashCooldown,
				UseDashAttack = UseDashAttack,
				UseDashFire = UseDashFire,
				UseForceJump = UseForceJump,
				ForceJumpFV = ForceJumpFV,
				UseDiveAttack = UseDiveAttack,
				DiveStartFV = DiveStartFV,
				DiveAttackFV = DiveAttackFV,
				DiveAttackBuffs = DiveAttackBuffs,
				DiveManaCost = DiveManaCost,
				DiveVFX = DiveVFX,
			};

			return clone;
		}
	}
}
