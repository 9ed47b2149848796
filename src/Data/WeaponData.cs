using System;

namespace ObmeRix.Data
{
	/// <summary>
	/// One weapon row: its attacks, charge settings, mana costs, the buffs and passives it grants,
	/// and the passives and enhances that can be gained for it.
	/// </summary>
	[Serializable]
	public class WeaponData : IData<int>
	{
		public int TID;
		public WeaponNames Name;

		// Attacks (the first hitmark of each attack type; the dash attacks in their order)
		public HitmarkNames Attack;
		public HitmarkNames AirAttack;
		public HitmarkNames Skill;
		public HitmarkNames ChargeAttack;
		public HitmarkNames[] DashAttack;

		/// <summary>
		/// The number of hits in the normal attack combo.
		/// </summary>
		public int AttackMaxOrder;

		// Charge
		public float StartCharge;
		public float MinCharge;
		public float MaxCharge;
		public bool AutoCharged;
		public bool ChargeMaxFloatyText;
		public BuffNames ChargeMaxBuff;

		// Cost
		public int SkillManaCost;
		public int SubWeaponManaCost;

		public BuffNames[] Buffs;
		public PassiveNames[] Passives;
		public WeaponPassiveNames[] WeaponPassives;
		public EnhanceNames[] WeaponEnhances;

		/// <summary>
		/// Raw list columns; ParseData turns them into the arrays above.
		/// </summary>
		public string Buff_;
		public string Passive_;
		public string WeaponPassive_;
		public string WeaponEnhance_;

		public WeaponData()
		{
			Buffs = new BuffNames[1];
			Passives = new PassiveNames[1];
			WeaponPassives = new WeaponPassiveNames[0];
			WeaponEnhances = new EnhanceNames[0];
			DashAttack = new HitmarkNames[0];
		}

		public int GetKey()
		{
			return TID;
		}

		public void ParseData()
		{
			TID = BitConvert.Enum32ToInt(Name);
			Buffs = DataConverter.ToEnumArray(Buff_, new BuffNames[1]);
			Passives = DataConverter.ToEnumArray(Passive_, new PassiveNames[1]);
			WeaponPassives = DataConverter.ToEnumArray(WeaponPassive_, new WeaponPassiveNames[0]);
			WeaponEnhances = DataConverter.ToEnumArray(WeaponEnhance_, new EnhanceNames[0]);
		}

		/// <summary>
		/// The arrays are shared with the clone.
		/// </summary>
		public WeaponData Clone()
		{
			WeaponData clone = new WeaponData()
			{
				TID = TID,
				Name = Name,
				Attack = Attack,
				AirAttack = AirAttack,
				Skill = Skill,
				ChargeAttack = ChargeAttack,
				DashAttack = DashAttack,
				AttackMaxOrder = AttackMaxOrder,
				StartCharge = StartCharge,
				MinCharge = MinCharge,
				MaxCharge = MaxCharge,
				AutoCharged = AutoCharged,
				ChargeMaxFloatyText = ChargeMaxFloatyText,
				ChargeMaxBuff = ChargeMaxBuff,
				SkillManaCost = SkillManaCost,
				SubWeaponManaCost = SubWeaponManaCost,
				Buffs = Buffs,
				Passives = Passives,
				WeaponPassives = WeaponPassives,
				WeaponEnhances = WeaponEnhances,
			};

			return clone;
		}
	}
}
