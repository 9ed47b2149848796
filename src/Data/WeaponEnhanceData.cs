using System;

namespace ObmeRix.Data
{
	/// <summary>
	/// One level of a weapon enhance. The TIDs of one enhance line differ only in the last digit,
	/// which is the level (1 to 5).
	/// </summary>
	[Serializable]
	public class WeaponEnhanceData : IData<int>
	{
		public int TID;
		public EnhanceNames Name;
		public WeaponNames WeaponName;
		public bool IsBlock;

		public EnhanceNames[] Incompatible;
		public PassiveNames[] Passives;
		public BuffNames[] Buffs;
		public PassiveNames[] RemovePassives;

		public CurrencyNames BuyingCurrency;
		public int BuyingPrice;

		/// <summary>
		/// Raw list columns; ParseData turns them into the arrays above.
		/// </summary>
		public string Incompatible_;
		public string Passive_;
		public string Buff_;
		public string RemovePassive_;

		public WeaponEnhanceData()
		{
			Incompatible = new EnhanceNames[1];
			Passives = new PassiveNames[1];
			Buffs = new BuffNames[1];
			RemovePassives = new PassiveNames[1];
		}

		public int GetKey()
		{
			return TID;
		}

		public void ParseData()
		{
			TID = BitConvert.Enum32ToInt(Name);
			Incompatible = DataConverter.ToEnumArray(Incompatible_, new EnhanceNames[1]);
			Passives = DataConverter.ToEnumArray(Passive_, new PassiveNames[1]);
			Buffs = DataConverter.ToEnumArray(Buff_, new BuffNames[1]);
			RemovePassives = DataConverter.ToEnumArray(RemovePassive_, new PassiveNames[1]);
		}

		/// <summary>
		/// The arrays are shared with the clone.
		/// </summary>
		public WeaponEnhanceData Clone()
		{
			WeaponEnhanceData clone = new WeaponEnhanceData()
			{
				TID = TID,
				Name = Name,
				WeaponName = WeaponName,
				IsBlock = IsBlock,
				Incompatible = Incompatible,
				Passives = Passives,
				Buffs = Buffs,
				RemovePassives = RemovePassives,
				BuyingCurrency = BuyingCurrency,
				BuyingPrice = BuyingPrice,
			};

			return clone;
		}
	}
}
