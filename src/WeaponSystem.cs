/*
 * Applies a weapon's buffs and passives to its Owner. LoadData fetches the weapon data, and
 * Initialize adds its default buffs and passives. For a player owner, Initialize also adds the
 * current weapon passive and the owned enhances stored in GameApp.data. Global events then add,
 * remove, replace or level these at runtime. LoadData must succeed before Initialize or the
 * mana-cost properties are used, since they read m_weaponData.
 */
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
	public class WeaponSystem : XBehaviour
	{
		public Character Owner;

		public WeaponNames WeaponName;
		public WeaponEntity WeaponEntity;

		/// <summary>
		/// m_weaponData is set by LoadData. The other two fields hold whichever passive or enhance
		/// data was looked up last and are overwritten on each lookup.
		/// </summary>
		private WeaponData m_weaponData;
		private WeaponEnhanceData m_weaponEnhanceData;
		private WeaponPassiveData m_weaponPassiveData;

		public int SkillManaCost
		{
			get { return m_weaponData.SkillManaCost; }
		}

		public int SubWeaponManaCost
		{
			get { return m_weaponData.SubWeaponManaCost; }
		}

		protected override void OnInit()
		{
			base.OnInit();

			if (Owner == null)
			{
				// When Owner is not assigned, the first Character among the parents is used.
				Owner = this.FindFirstParentCompnent<Character>();
			}
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			// Only player owners subscribe. Unregister checks the same condition, so the pairs
			// match while Owner stays the same.
			if (Owner is PlayerCharacter)
			{
				GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_PASSIVE_ADDED, OnPlayerWeaponPassiveAdded);
				GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_PASSIVE_REMOVED, OnPlayerWeaponPassiveRemoved);
				GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_PASSIVE_CHANGED, OnPlayerWeaponPassiveChanged);
				GlobalEvent<int, int, int>.Register(GlobalEventType.PLAYER_WEAPON_PASSIVE_LEVEL_UP, OnPlayerWeaponPassiveLevelUp);
				GlobalEvent<int>.Register(GlobalEventType.PLAYER_WEAPON_ENHANCE_ADDED, OnPlayerWeaponEnhanceAdded);
				GlobalEvent<int>.Register(GlobalEventType.PLAYER_WEAPON_ENHANCE_REMOVED, OnPlayerWeaponEnhanceRemoved);
			}
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			if (Owner is PlayerCharacter)
			{
				GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_PASSIVE_ADDED, OnPlayerWeaponPassiveAdded);
				GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_PASSIVE_REMOVED, OnPlayerWeaponPassiveRemoved);
				GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_PASSIVE_CHANGED, OnPlayerWeaponPassiveChanged);
				GlobalEvent<int, int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_PASSIVE_LEVEL_UP, OnPlayerWeaponPassiveLevelUp);
				GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_WEAPON_ENHANCE_ADDED, OnPlayerWeaponEnhanceAdded);
				GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_WEAPON_ENHANCE_REMOVED, OnPlayerWeaponEnhanceRemoved);
			}
		}

		public void Initialize()
		{
			UpdateAnimatorWeaponParameter();
			AddWeaponDefaultPassiveAndBuff();

			// Uses Owner.Type; PlayerCharacter reports CharacterTypes.Player.
			if (Owner.Type == CharacterTypes.Player)
			{
				RefreshWeaponPassive(GameApp.data.weapon.CurrentWeaponTID);
				RefreshWeaponEnhance(GameApp.data.weapon.CurrentWeaponTID);
			}
		}

		public override void LoadData()
		{
			m_weaponData = JsonDataManager.FindWeaponDataClone(WeaponName);

			if (m_weaponData == null)
			{
				Log.Error("Faile to load character data. {0}", WeaponName.ToLogString());
			}
		}

		private void UpdateAnimatorWeaponParameter()
		{
			if (Owner != null && Owner.characterAnimator != null)
			{
				Owner.characterAnimator.UpdateAnimatorWeaponParameter(WeaponName.Enum32ToInt());
			}
		}

		public void AddWeaponDefaultPassiveAndBuff()
		{
			if (m_weaponData != null)
			{
				// These default arrays are read up to the first None. For example, Buffs [A, None,
				// B] adds only A.
				for (int i = 0; i < m_weaponData.Buffs.Length; i++)
				{
					if (m_weaponData.Buffs[i] == BuffNames.None)
					{
						break;
					}

					AddBuff(m_weaponData.Buffs[i], 1);
				}

				for (int i = 0; i < m_weaponData.Passives.Length; i++)
				{
					if (m_weaponData.Passives[i] == PassiveNames.None)
					{
						break;
					}

					AddPassive(m_weaponData.Passives[i], 1);
				}
			}
		}

		public void RemoveWeaponDefaultPassiveAndBuff()
		{
			if (m_weaponData != null)
			{
				// Uses the same None cut-off as AddWeaponDefaultPassiveAndBuff, so it removes
				// exactly what that method added.
				for (int i = 0; i < m_weaponData.Buffs.Length; i++)
				{
					if (m_weaponData.Buffs[i] == BuffNames.None)
					{
						break;
					}

					RemoveBuff(m_weaponData.Buffs[i]);
				}

				for (int i = 0; i < m_weaponData.Passives.Length; i++)
				{
					if (m_weaponData.Passives[i] == PassiveNames.None)
					{
						break;
					}

					RemovePassive(m_weaponData.Passives[i]);
				}
			}
		}

		public void RefreshWeaponPassive(int newWeaponTID)
		{
			XWeapon newXWeapon = GameApp.data.weapon.FindWeapon(newWeaponTID);

			if (newXWeapon != null)
			{
				AddWeaponPassive(newXWeapon.CurrentWeaponPassive);
			}
		}

		private void AddWeaponPassive(int weaponPassiveTID)
		{
			// A TID of 0 is treated as nothing to add.
			if (weaponPassiveTID == 0)
			{
				return;
			}

			m_weaponPassiveData = JsonDataManager.FindWeaponPassiveDataClone(weaponPassiveTID);

			if (m_weaponPassiveData == null)
			{
				return;
			}

			int level = GameApp.data.weapon.GetWeaponPassiveLevel(weaponPassiveTID);
			// A saved level of 0 is raised to 1. Unlike the default lists, None entries here are
			// skipped one by one in AddBuff and AddPassive rather than ending the loop.
			if (level == 0)
			{
				level = 1;
			}

			for (int i = 0; i < m_weaponPassiveData.Buffs.Length; i++)
			{
				AddBuff(m_weaponPassiveData.Buffs[i], level);
			}

			for (int i = 0; i < m_weaponPassiveData.Passives.Length; i++)
			{
				AddPassive(m_weaponPassiveData.Passives[i], level);
			}
		}

		private void RemoveWeaponPassive(int weaponPassiveTID)
		{
			if (weaponPassiveTID == 0)
			{
				return;
			}

			m_weaponPassiveData = JsonDataManager.FindWeaponPassiveDataClone(weaponPassiveTID);

			if (m_weaponPassiveData == null)
			{
				return;
			}

			for (int i = 0; i < m_weaponPassiveData.Buffs.Length; i++)
			{
				RemoveBuff(m_weaponPassiveData.Buffs[i]);
			}

			for (int i = 0; i < m_weaponPassiveData.Passives.Length; i++)
			{
				RemovePassive(m_weaponPassiveData.Passives[i]);
			}
		}

		public void RefreshWeaponEnhance(int newWeaponTID)
		{
			WeaponEnhanceData[] enhanceDatas = JsonDataManager.GetWeaponEnhanceDatasClone(newWeaponTID);
			if (enhanceDatas != null)
			{
				for (int i = 0; i < enhanceDatas.Length; i++)
				{
					// Only enhances recorded in GameApp.data.enhance are applied, each at its
					// saved level.
					if (GameApp.data.enhance.Contains(enhanceDatas[i].TID))
					{
						AddWeaponEnhance(enhanceDatas[i].TID);
					}
				}
			}
		}

		private void AddWeaponEnhance(int enhanceTID)
		{
			m_weaponEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(enhanceTID);
			if (m_weaponEnhanceData == null)
			{
				return;
			}

			int level = GameApp.data.enhance.GetLevel(enhanceTID);

			LogInfo("캐릭터 무기개조를 추가합니다. {0}", m_weaponEnhanceData.Name.ToLogString());

			// RemovePassives are taken off before the additions below, so a passive listed in both
			// lists ends up present.
			for (int i = 0; i < m_weaponEnhanceData.RemovePassives.Length; i++)
			{
				RemovePassive(m_weaponEnhanceData.RemovePassives[i]);
			}

			// Each owned level's row names the same buff, and AddBuff levels up one already held, so
			// the buff starts at level 1 and ends at the enhance's level.
			for (int i = 0; i < m_weaponEnhanceData.Buffs.Length; i++)
			{
				AddBuff(m_weaponEnhanceData.Buffs[i], 1);
			}

			for (int i = 0; i < m_weaponEnhanceData.Passives.Length; i++)
			{
				AddPassive(m_weaponEnhanceData.Passives[i], level);
			}
		}

		private void RemoveWeaponEnhance(int enhanceTID)
		{
			m_weaponEnhanceData = JsonDataManager.FindWeaponEnhanceDataClone(enhanceTID);
			if (m_weaponEnhanceData == null)
			{
				return;
			}

			LogInfo("캐릭터 무기개조를 삭제합니다. {0}", m_weaponEnhanceData.Name.ToLogString());

			for (int i = 0; i < m_weaponEnhanceData.Buffs.Length; i++)
			{
				// Removes each buff outright, however many times AddWeaponEnhance levelled it.
				RemoveBuff(m_weaponEnhanceData.Buffs[i]);
			}

			for (int i = 0; i < m_weaponEnhanceData.Passives.Length; i++)
			{
				RemovePassive(m_weaponEnhanceData.Passives[i]);
			}
		}
		public void RemoveWeaponEnhnaceExtern(int enhanceTID)
		{
			RemoveWeaponEnhance(enhanceTID);
		}

		private void AddPassive(PassiveNames passiveName, int level)
		{
			if (passiveName == PassiveNames.None)
			{
				return;
			}

			// A new passive is added at the given level; a held one is replaced, so it ends at the
			// given level either way.
			if (Owner.passiveSystem.ContainsKey(passiveName) == false)
			{
				Owner.passiveSystem.Add(passiveName, 1, level);
			}
			else
			{
				Owner.passiveSystem.Replace(passiveName, 1, level);
			}
		}

		private void RemovePassive(PassiveNames passiveName)
		{
			if (passiveName == PassiveNames.None)
			{
				return;
			}

			if (Owner.passiveSystem.ContainsKey(passiveName))
			{
				Owner.passiveSystem.Remove(passiveName);
			}
		}

		private void AddBuff(BuffNames buffName, int level)
		{
			if (buffName == BuffNames.None)
			{
				return;
			}

			// The level argument is used only when the buff is new; a buff already held gets
			// LevelUp instead.
			if (Owner.buffSystem.ContainsKey(buffName) == false)
			{
				Owner.buffSystem.Add(buffName, 1, level);
			}
            else
            {
				Owner.buffSystem.LevelUp(buffName);
			}
		}

		private void RemoveBuff(BuffNames buffName)
		{
			if (buffName == BuffNames.None)
			{
				return;
			}

			if (Owner.buffSystem.ContainsKey(buffName))
			{
				Owner.buffSystem.Remove(buffName);
			}
		}

		private void OnPlayerWeaponPassiveChanged(int prevWeaponPassive, int newWeaponPassive)
		{
			// Removing before adding means entries shared by the old and new passive end up
			// present.
			RemoveWeaponPassive(prevWeaponPassive);
			AddWeaponPassive(newWeaponPassive);
		}

		private void OnPlayerWeaponPassiveAdded(int weaponTID, int passiveTID)
		{
			AddWeaponPassive(passiveTID);
		}

		private void OnPlayerWeaponPassiveRemoved(int weaponTID, int passiveTID)
		{
			RemoveWeaponPassive(passiveTID);
		}

		private void OnPlayerWeaponPassiveLevelUp(int weaponTID, int weaponPassiveTID, int level)
		{
			if (weaponPassiveTID == 0)
			{
				return;
			}

			m_weaponPassiveData = JsonDataManager.FindWeaponPassiveDataClone(weaponPassiveTID);

			if (m_weaponPassiveData == null)
			{
				return;
			}

            for (int i = 0; i < m_weaponPassiveData.Passives.Length; i++)
            {
                if (m_weaponPassiveData.Passives[i] != PassiveNames.None)
                {
					// The level is passed straight through with no raise from 0 to 1, unlike
					// AddWeaponPassive. Buffs are replaced here rather than levelled up.
					Owner.passiveSystem.Replace(m_weaponPassiveData.Passives[i], 1, level);
				}
            }

            for (int i = 0; i < m_weaponPassiveData.Buffs.Length; i++)
            {
                if (m_weaponPassiveData.Buffs[i] != BuffNames.None)
                {
                    Owner.buffSystem.Replace(m_weaponPassiveData.Buffs[i], 1, level);
                }
            }
        }

		private void OnPlayerWeaponEnhanceAdded(int enhanceTID)
		{
			AddWeaponEnhance(enhanceTID);
		}

		private void OnPlayerWeaponEnhanceRemoved(int enhanceTID)
		{
			RemoveWeaponEnhance(enhanceTID);
		}

		private void LogInfo(string format, params object[] args)
		{
			// Tags every message with LogInfoTypes.Weapon.
			AssetManager.LogInfo(LogInfoTypes.Weapon, format, args);
		}

		private void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Weapon, format, args);
		}
	}
}
