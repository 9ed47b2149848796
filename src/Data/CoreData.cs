using System;

namespace ObmeRix.Data
{
	/// <summary>
	/// One core row: its element, the attack slot it fills, the buffs and passives it grants and
	/// the conditions under which it is offered.
	/// </summary>
	[Serializable]
	public class CoreData : IData<int>
	{
		public int TID;
		public CoreNames Name;
		public CoreTypes Type;
		public CoreAttackMethods CoreAttackMethod;

		/// <summary>
		/// 0 or below means the core has no level cap.
		/// </summary>
		public int MaxLevel;
		public bool IsBlock;
		public Grades CustomGrade;

		public PassiveNames[] Passives;
		public BuffNames[] Buffs;
		public PassiveNames[] ReleasePassives;
		public CoreNames[] LinkedCores;

		/// <summary>
		/// The core is offered only when at least ConditionCoreCount of ConditionCores are owned
		/// and the player has ConditionBuff (None means no buff is needed).
		/// </summary>
		public CoreNames[] ConditionCores;
		public int ConditionCoreCount;
		public BuffNames ConditionBuff;

		/// <summary>
		/// Raw list columns; ParseData turns them into the arrays above.
		/// </summary>
		public string Passive_;
		public string Buff_;
		public string ReleasePassive_;
		public string LinkedCore_;
		public string ConditionCore_;

		public CoreData()
		{
			Passives = new PassiveNames[1];
			Buffs = new BuffNames[1];
			ReleasePassives = new PassiveNames[1];
			LinkedCores = new CoreNames[1];
			ConditionCores = null;
		}

		public int GetKey()
		{
			return TID;
		}

		public void ParseData()
		{
			TID = BitConvert.Enum32ToInt(Name);
			Passives = DataConverter.ToEnumArray(Passive_, new PassiveNames[1]);
			Buffs = DataConverter.ToEnumArray(Buff_, new BuffNames[1]);
			ReleasePassives = DataConverter.ToEnumArray(ReleasePassive_, new PassiveNames[1]);
			LinkedCores = DataConverter.ToEnumArray(LinkedCore_, new CoreNames[1]);
			// No condition cores means the core is always offered.
			ConditionCores = DataConverter.ToEnumArray<CoreNames>(ConditionCore_, null);
		}

		/// <summary>
		/// The arrays are shared with the clone.
		/// </summary>
		public CoreData Clone()
		{
			CoreData clone = new CoreData()
			{
				TID = TID,
				Name = Name,
				Type = Type,
				CoreAttackMethod = CoreAttackMethod,
				MaxLevel = MaxLevel,
				IsBlock = IsBlock,
				CustomGrade = CustomGrade,
				Passives = Passives,
				Buffs = Buffs,
				ReleasePassives = ReleasePassives,
				LinkedCores = LinkedCores,
				ConditionCores = ConditionCores,
				ConditionCoreCount = ConditionCoreCount,
				ConditionBuff = ConditionBuff,
			};

			return clone;
		}
	}
}
