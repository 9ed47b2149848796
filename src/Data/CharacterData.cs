/*
 * Holds one character table row: type and targeting, weapons, spawn and immune buffs, a drop
 * object, and combat and movement values such as HP, critical values, dash count and jump heights.
 * ParseData derives TID from Name and parses the three list strings into arrays, and GetKey
 * returns TID.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 등장인물 데이터
	/// </summary>
	[Serializable]
	public class CharacterData : IData<int> {

		public int TID;
		public CharacterNames Name;
		public CharacterTypes Type;
		public CharacterTypes TargetType;
		public GameMasks TargetMask;
		public WeaponNames[] Weapons;
		public BuffNames[] SpawnBuffs;
		public BuffNames[] ImmuneBuffs;
		public DropObjectNames DropObjectName;

		/// <summary>
		/// Index and SortingOrder are read-only in the inspector; nothing here assigns them, but
		/// Clone carries them over.
		/// </summary>
		[ReadOnly]
		public int Index;

		[ReadOnly]
		public int SortingOrder;

		public bool IsFlying;

		public bool IsFallingOnDie;

		public bool UseDefence;
		public int HP;
		public int MP;
		public int EXP;
		public float CriticalDamage;
		public float CriticalRate;
		public int DashCount;
		public float MoveSpeed;
		public float JumpMinHeight;
		public float JumpMaxHeight;
		public float TimeToJumpApex;

		/// <summary>
		/// WeaponString, SpawnBuffString and ImmuneBuffString are the raw forms that ParseData
		/// turns into the three arrays above.
		/// </summary>
		public string WeaponString;

		public string SpawnBuffString;

		public string ImmuneBuffString;

		/// <summary>
		/// Each array starts with one default entry, which is the same shape ParseData passes as
		/// the second argument.
		/// </summary>
		public CharacterData() {
			Weapons = new WeaponNames[1];
			SpawnBuffs = new BuffNames[1];
			ImmuneBuffs = new BuffNames[1];
		}

		public int GetKey() {
			return TID;
		}

		public void ParseData() {
			TID = BitConvert.Enum32ToInt(Name);
			Weapons = DataConverter.ToEnumArray(WeaponString, new WeaponNames[1]);
			SpawnBuffs = DataConverter.ToEnumArray(SpawnBuffString, new BuffNames[1]);
			ImmuneBuffs = DataConverter.ToEnumArray(ImmuneBuffString, new BuffNames[1]);
		}

		/// <summary>
		/// Clone copies the arrays by reference and does not copy the three raw strings.
		/// </summary>
		public CharacterData Clone() {
			CharacterData clone = new CharacterData() {
				TID = TID,
				Name = Name,
				Type = Type,
				TargetType = TargetType,
				TargetMask = TargetMask,
				Weapons = Weapons,
				SpawnBuffs = SpawnBuffs,
				ImmuneBuffs = ImmuneBuffs,
				DropObjectName = DropObjectName,
				SortingOrder = SortingOrder,
				Index = Index,
				IsFlying = IsFlying,
				IsFallingOnDie = IsFallingOnDie,
				UseDefence = UseDefence,
				HP = HP,
				MP = MP,
				EXP = EXP,
				CriticalDamage = CriticalDamage,
				CriticalRate = CriticalRate,
				DashCount = DashCount,
				MoveSpeed = MoveSpeed,
				JumpMinHeight = JumpMinHeight,
				JumpMaxHeight = JumpMaxHeight,
				TimeToJumpApex = TimeToJumpApex
			};

			return clone;
		}
	}
}
