using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ObmeRix.Data
{
	/// <summary>
	/// A weapon the player owns, as saved: the weapon passives gained for it with their levels, and
	/// the passive that is selected (0 when none is).
	/// </summary>
	[Serializable]
	public class XWeapon
	{
		public int WeaponTID;
		public int CurrentWeaponPassive;

		/// <summary>
		/// Weapon passive TID to its level (1 or more).
		/// </summary>
		public Dictionary<int, int> WeaponPassives = new Dictionary<int, int>();

		public XWeapon()
		{
		}

		public XWeapon(int weaponTID)
		{
			WeaponTID = weaponTID;
			CurrentWeaponPassive = 0;
			WeaponPassives = new Dictionary<int, int>();
		}

		[JsonIgnore]
		public WeaponPassiveNames CurrentWeaponPassiveName
		{
			get { return BitConvert.IntToEnum32<WeaponPassiveNames>(CurrentWeaponPassive); }
		}

		public bool ContainsWeaponPassive(int passiveTID)
		{
			return WeaponPassives.ContainsKey(passiveTID);
		}

		/// <summary>
		/// A new passive starts at level 1; adding one that is already gained raises its level by
		/// one instead. weaponTID is the weapon the caller gains it for, which is this one.
		/// </summary>
		public void AddWeaponPassive(int passiveTID, int weaponTID)
		{
			if (passiveTID == 0)
			{
				return;
			}

			if (ContainsWeaponPassive(passiveTID))
			{
				UpgradeWeaponPassive(passiveTID);
				return;
			}

			WeaponPassives.Add(passiveTID, 1);
		}

		public void RemoveWeaponPassive(int passiveTID)
		{
			WeaponPassives.Remove(passiveTID);

			if (CurrentWeaponPassive == passiveTID)
			{
				CurrentWeaponPassive = 0;
			}
		}

		/// <summary>
		/// Raises the level by one, up to the passive's MaxLevel in the weapon passive table (a
		/// MaxLevel of 0 or a passive missing from the table sets no cap).
		/// </summary>
		public void UpgradeWeaponPassive(int passiveTID)
		{
			if (!ContainsWeaponPassive(passiveTID))
			{
				return;
			}

			int level = WeaponPassives[passiveTID] + 1;
			WeaponPassiveData data = JsonDataManager.FindWeaponPassiveDataClone(passiveTID);
			if (data != null && data.MaxLevel > 0 && level > data.MaxLevel)
			{
				level = data.MaxLevel;
			}

			WeaponPassives[passiveTID] = level;
		}

		/// <summary>
		/// 0 for a passive that is not gained.
		/// </summary>
		public int GetWeaponPassiveLevel(int passiveTID)
		{
			int level;
			if (WeaponPassives.TryGetValue(passiveTID, out level))
			{
				return level;
			}
			return 0;
		}

		public int GetCurrentWeaponPassiveLevel()
		{
			return GetWeaponPassiveLevel(CurrentWeaponPassive);
		}

		public int[] GetAllWeaponPassives()
		{
			return WeaponPassives.Keys.ToArray();
		}
	}
}
