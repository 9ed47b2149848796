using System;

namespace ObmeRix.Data
{
	/// <summary>
	/// One weapon passive: the buffs and passives it grants (at the passive's level), its maximum
	/// level and its price.
	/// </summary>
	[Serializable]
	public class WeaponPassiveData : IData<int>
	{
		public int TID;
		public WeaponPassiveNames Name;
		public WeaponNames WeaponName;

		public BuffNames[] Buffs;
		public PassiveNames[] Passives;

		public int MaxLevel;
		public CurrencyNames CurrencyName;
		public int Price;

		/// <summary>
		/// Raw list columns; ParseData turns them into Buffs and Passives.
		/// </summary>
		public string Buff_;
		public string Passive_;

		public WeaponPassiveData()
		{
			Buffs = new BuffNames[1];
			Passives = new PassiveNames[1];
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
		}

		/// <summary>
		/// The arrays are shared with the clone.
		/// </summary>
		public WeaponPassiveData Clone()
		{
			WeaponPassiveData clone = new WeaponPassiveData()
			{
				TID = TID,
				Name = Name,
				WeaponName = WeaponName,
				Buffs = Buffs,
				Passives = Passives,
				MaxLevel = MaxLevel,
				CurrencyName = CurrencyName,
				Price = Price,
			};

			return clone;
		}
	}
}
