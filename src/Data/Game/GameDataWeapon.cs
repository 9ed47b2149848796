/*
 * Tracks the weapons the player owns, keyed by weapon TID, which weapon is equipped, and for each
 * weapon its passives, their levels and the selected passive. Name-based overloads convert with
 * BitConvert and hand off to the int versions. AddWeapon and SetWeapon both call
 * AddWeaponPassive(int), which adds any passive listed in the weapon's JSON data that the owned
 * XWeapon does not yet hold. Changes to the equipped weapon or its passives are announced through
 * GlobalEvent. The CurrentWeapon properties return 0, None or null when the equipped TID is not
 * owned.
 */
using System.Collections.Generic;

namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class GameDataWeapon
    {
        /// <summary>
        /// CreateDefault sets this dictionary, and most methods index it directly, so it must not
        /// be null.
        /// </summary>
        public Dictionary<int, XWeapon> MyWeapons;
        /// <summary>
        /// 0 means no weapon, and CurrentWeaponData returns null for it.
        /// </summary>
        public int CurrentWeaponTID;

        /// <summary>
        /// Converts the stored TID back to its WeaponNames value on every read.
        /// </summary>
        public WeaponNames CurrentWeaponName => BitConvert.IntToEnum32<WeaponNames>(CurrentWeaponTID);

        /// <summary>
        /// Each CurrentWeapon property checks ownership first and returns 0 when the equipped TID
        /// has no entry.
        /// </summary>
        public int CurrentWeaponPassiveCount
        {
            get
            {
                if (MyWeapons.ContainsKey(CurrentWeaponTID))
                {
                    return MyWeapons[CurrentWeaponTID].WeaponPassives.Count;
                }
                return 0;
            }
        }

        public int CurrentWeaponPassiveLevel
        {
            get
            {
                if (MyWeapons.ContainsKey(CurrentWeaponTID))
                {
                    return MyWeapons[CurrentWeaponTID].GetCurrentWeaponPassiveLevel();
                }
                return 0;
            }
        }

        public int CurrentWeaponPassiveTID
        {
            get
            {
                if (MyWeapons.ContainsKey(CurrentWeaponTID))
                {
                    return MyWeapons[CurrentWeaponTID].CurrentWeaponPassive;
                }
                return 0;
            }
        }

        public WeaponPassiveNames CurrentWeaponPassiveName
        {
            get
            {
                if (MyWeapons.ContainsKey(CurrentWeaponTID))
                {
                    return MyWeapons[CurrentWeaponTID].CurrentWeaponPassiveName;
                }
                return WeaponPassiveNames.None;
            }
        }

        /// <summary>
        /// Skips the JSON lookup for TID 0 and returns null. Any other TID is looked up, even when
        /// the weapon is not owned.
        /// </summary>
        public WeaponData CurrentWeaponData
        {
            get
            {
                if (CurrentWeaponTID == 0)
                {
                    return null;
                }
                return JsonDataManager.FindWeaponDataClone(CurrentWeaponTID);
            }
        }



        public bool ContainsWeapon(int weaponTID)
        {
            return MyWeapons.ContainsKey(weaponTID);
        }

        public bool ContainsWeapon(WeaponNames weaponName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            return MyWeapons.ContainsKey(weaponTID);
        }

        /// <summary>
        /// Returns the stored XWeapon itself, so edits to it change the saved data; returns null
        /// for an unowned TID.
        /// </summary>
        public XWeapon FindWeapon(int weaponTID)
        {
            if (ContainsWeapon(weaponTID))
            {
                return MyWeapons[weaponTID];
            }
            return null;
        }

        public XWeapon FindWeapon(WeaponNames weaponName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            return FindWeapon(weaponTID);
        }

        public XWeapon FindCurrentWeapon()
        {
            return FindWeapon(CurrentWeaponTID);
        }

        /// <summary>
        /// Only the first weapon listed for the character is granted; a TID of 0 or an empty list
        /// does nothing.
        /// </summary>
        public void AddCharacterFirstWeapon(int characterTID)
        {
            if (characterTID == 0)
            {
                return;
            }

            CharacterData characterData = JsonDataManager.FindCharacterDataClone(characterTID);
            if (characterData.Weapons.Length > 0)
            {
                AddWeapon(characterData.Weapons[0]);
            }

        }

        public void AddCharacterFirstWeapon(CharacterNames characterName)
        {
            if (characterName == CharacterNames.None)
            {
                return;
            }

            CharacterData characterData = JsonDataManager.FindCharacterDataClone(characterName);
            if (characterData.Weapons.Length > 0)
            {
                AddWeapon(characterData.Weapons[0]);
            }
        }

        /// <summary>
        /// The passive sync runs on every call, so calling this for a weapon already owned still
        /// adds passives newly listed in its data.
        /// </summary>
        public void AddWeapon(int weaponTID)
        {
            if (ContainsWeapon(weaponTID) == false)
            {
                // 무기 추가
                XWeapon weapon = new XWeapon(weaponTID);
                MyWeapons.Add(weaponTID, weapon);
                LogInfo("'Add' Weapon - Name: {0}", LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)));
            }

            AddWeaponPassive(weaponTID);
        }

        public void AddWeapon(WeaponNames weaponName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            AddWeapon(weaponTID);
        }

        /// <summary>
        /// Removing the equipped weapon leaves CurrentWeaponTID as it was, so the CurrentWeapon
        /// properties then return their fallback values.
        /// </summary>
        public void RemoveWeapon(int weaponTID)
        {
            if (ContainsWeapon(weaponTID))
            {
                MyWeapons.Remove(weaponTID);
                LogInfo("'Remove' Weapon - Name: {0}", LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)));
            }
        }

        public void RemoveWeapon(WeaponNames weaponName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            RemoveWeapon(weaponTID);
        }



        public void SetWeaponExceptChangeScene(WeaponNames weaponName)
        {
            SetWeaponExceptChangeScene(BitConvert.Enum32ToInt<WeaponNames>(weaponName));
        }

        /// <summary>
        /// 보유한 무기인 경우만 무기를 교체합니다.
        /// </summary>
        public void SetWeaponExceptChangeScene(int weaponTID)
        {
            // Unlike SetWeapon, this path skips the passive sync and logs nothing for an unowned
            // weapon. Choosing the weapon already equipped returns before any event is sent.
            if (CurrentWeaponTID == weaponTID)
            {
                return;
            }

            if (MyWeapons.ContainsKey(weaponTID))
            {
                // The old TID is captured before it is overwritten so that the event can report
                // both TIDs.
                int oldWeaponTID = CurrentWeaponTID;
                CurrentWeaponTID = weaponTID;
                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_CHANGED, oldWeaponTID, weaponTID);

                LogInfo("SetWeaponExceptChangeScene - Name: {0}", LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)));
            }
        }

        /// <summary>
        /// Equips the first weapon in the character's data. A null record or a None first entry
        /// does nothing, and an unowned weapon ends in SetWeapon's error log.
        /// </summary>
        public void SetWeaponAsFirstWeaponOfCharacter(int characterTID)
        {
            CharacterData characterData = JsonDataManager.FindCharacterDataClone(characterTID);
            if (characterData == null)
            {
                return;
            }

            if (characterData.Weapons[0] == WeaponNames.None)
            {
                return;
            }

            SetWeapon(characterData.Weapons[0]);
        }

        public void SetWeaponAsFirstWeaponOfCharacter(CharacterNames characterName)
        {
            CharacterData characterData = JsonDataManager.FindCharacterDataClone(characterName);
            if (characterData == null)
            {
                return;
            }

            if (characterData.Weapons[0] == WeaponNames.None)
            {
                return;
            }

            SetWeapon(characterData.Weapons[0]);
        }

        public void SetWeapon(WeaponNames weaponName)
        {
            int weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            SetWeapon(weaponTID);
        }

        public void SetWeapon(int weaponTID)
        {
            // Choosing the weapon already equipped returns here, so no event fires and its
            // passives are not synced.
            if (CurrentWeaponTID == weaponTID)
            {
                return;
            }

            WeaponNames weaponName = BitConvert.IntToEnum32<WeaponNames>(weaponTID);
            if (MyWeapons.ContainsKey(weaponTID))
            {
                int oldWeaponTID = CurrentWeaponTID;
                CurrentWeaponTID = weaponTID;

                // Passives are synced before PLAYER_WEAPON_CHANGED is sent, so listeners already
                // see the full passive set of the new weapon.
                AddWeaponPassive(weaponTID);

                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_CHANGED, oldWeaponTID, weaponTID);

                LogInfo("SetWeapon - Name: {0}", LogString.ToLogString(weaponName));
                return;
            }
            Log.Error("무기를 설정할 수 없습니다. 무기를 소지하고 있지 않습니다. {0}", weaponName);
        }

        /// <summary>
        /// The argument is treated as a weapon TID and passed straight to SetWeapon.
        /// </summary>
        public void SetWeaponWithIndex(int weaponTID)
        {
            SetWeapon(weaponTID);
        }




        public bool ContainsWeaponPassive(int weaponTID, int passiveTID)
        {
            // The ownership check runs first, so an unowned weapon returns false instead of
            // indexing a missing key.
            return MyWeapons.ContainsKey(weaponTID) &&
                MyWeapons[weaponTID].ContainsWeaponPassive(passiveTID);
        }

        public bool ContainsWeaponPassive(WeaponNames weaponName, WeaponPassiveNames passiveName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(passiveName);
            return ContainsWeaponPassive(weaponTID, passiveTID);
        }

        public void AddWeaponPassive(WeaponNames weaponName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            AddWeaponPassive(weaponTID);
        }

        /// <summary>
        /// weaponTID must already be a key in MyWeapons; AddWeapon and SetWeapon call this only
        /// after that holds. Passives added here send no events.
        /// </summary>
        public void AddWeaponPassive(int weaponTID)
        {
            WeaponData weaponData = JsonDataManager.FindWeaponDataClone(weaponTID);
            // A record whose Name is None is logged as an error but still processed; only a null
            // record stops the method.
            if (weaponData == null || weaponData.Name == WeaponNames.None)
            {
                Log.Error("무기 데이터를 찾지 못했습니다. {0}", weaponTID);
                if (weaponData == null)
                {
                    return;
                }
            }

            int weaponPassiveNameInt = 0;
            for (int i = 0; i < weaponData.WeaponPassives.Length; i++)
            {
                // None entries are skipped with a warning, and a passive the weapon already
                // reports holding is not added again.
                if (weaponData.WeaponPassives[i] == WeaponPassiveNames.None)
                {
                    LogWarning("무기 패시브가 설정되지 않았습니다. Weapon: {0}", LogString.ToLogString(weaponData.Name));
                    continue;
                }
                weaponPassiveNameInt = BitConvert.Enum32ToInt<WeaponPassiveNames>(weaponData.WeaponPassives[i]);

                // 무기 패시브 추가
                if (MyWeapons[weaponTID].ContainsWeaponPassive(weaponPassiveNameInt) == false)
                {
                    MyWeapons[weaponTID].AddWeaponPassive(weaponPassiveNameInt, weaponTID);
                    LogInfo("무기 패시브를 추가합니다. 무기: {0}, 패시브: {1}",
                        LogString.ToLogString(weaponData.Name),
                        LogString.ToLogString(weaponData.WeaponPassives[i]));
                }
            }
        }

        /// <summary>
        /// The weapon must be owned, because MyWeapons is indexed directly. The level read back
        /// after XWeapon.AddWeaponPassive picks the event: level 1 sends
        /// PLAYER_WEAPON_PASSIVE_ADDED, and any other level sends PLAYER_WEAPON_PASSIVE_LEVEL_UP
        /// with that level.
        /// </summary>
        public void AddWeaponPassive(int weaponTID, int passiveTID)
        {
            MyWeapons[weaponTID].AddWeaponPassive(passiveTID, weaponTID);
            int newPassiveLevel = MyWeapons[weaponTID].GetWeaponPassiveLevel(passiveTID);
            if (newPassiveLevel == 1)
            {
                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_ADDED, weaponTID, passiveTID);
            }
            else
            {
                GlobalEvent<int, int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_LEVEL_UP, weaponTID, passiveTID, newPassiveLevel);
            }

            LogInfo("'Add' Weapon Passive - Weapon: {0}, WeaponPassive: {1}, Lv: {2}",
                LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)),
                LogString.ToLogString(BitConvert.IntToEnum32<WeaponPassiveNames>(passiveTID)), newPassiveLevel);
        }

        public void AddWeaponPassive(WeaponNames weaponName, WeaponPassiveNames passiveName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(passiveName);
            AddWeaponPassive(weaponTID, passiveTID);
        }

        /// <summary>
        /// Sends PLAYER_WEAPON_PASSIVE_REMOVED only when the weapon is owned and holds the passive;
        /// otherwise nothing happens.
        /// </summary>
        public void RemoveWeaponPassive(int weaponTID, int passiveTID)
        {
            if (ContainsWeaponPassive(weaponTID, passiveTID))
            {
                MyWeapons[weaponTID].RemoveWeaponPassive(passiveTID);

                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_REMOVED, weaponTID, passiveTID);

                LogInfo("'Remove' Weapon Passive - Weapon: {0}, WeaponPassive: {1}",
                    LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)),
                    LogString.ToLogString(BitConvert.IntToEnum32<WeaponPassiveNames>(passiveTID)));
            }
        }

        /// <summary>
        /// index is a position in the equipped weapon's passive list in the data, not a TID. For
        /// example, index 1 selects the second listed passive, and only if the weapon holds it.
        /// </summary>
        public void SetWeaponPassiveWithIndex(int index)
        {
            WeaponData weaponData = JsonDataManager.FindWeaponDataClone(CurrentWeaponTID);
            if (weaponData == null)
            {
                return;
            }

            // An index past the end of the list does nothing.
            if (weaponData.WeaponPassives.Length > index)
            {
                var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(weaponData.WeaponPassives[index]);
                if (ContainsWeaponPassive(CurrentWeaponTID, passiveTID))
                {
                    SetWeaponPassive(CurrentWeaponTID, passiveTID);
                }
            }
        }

        /// <summary>
        /// The no-change test and the old value sent with PLAYER_WEAPON_PASSIVE_CHANGED both come
        /// from CurrentWeaponPassiveTID, which reads the equipped weapon's selection. The new value
        /// is written to the entry for weaponTID.
        /// </summary>
        public void SetWeaponPassive(int weaponTID, int passiveTID)
        {
            if (ContainsWeaponPassive(weaponTID, passiveTID))
            {
                if (CurrentWeaponPassiveTID != passiveTID)
                {
                    int oldWeaponPassiveTID = CurrentWeaponPassiveTID;
                    MyWeapons[weaponTID].CurrentWeaponPassive = passiveTID;

                    GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_CHANGED, oldWeaponPassiveTID, passiveTID);
                    LogInfo("'Set' Weapon Passive - Weapon: {0}, WeaponPassive: {1}",
                        LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)),
                        LogString.ToLogString(BitConvert.IntToEnum32<WeaponPassiveNames>(passiveTID)));
                }
            }
        }

        public void SetWeaponPassive(WeaponNames weaponName, WeaponPassiveNames passiveName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(passiveName);
            SetWeaponPassive(weaponTID, passiveTID);
        }

        /// <summary>
        /// Sends PLAYER_WEAPON_PASSIVE_CHANGED with the old selection and 0, even when the
        /// selection was already 0.
        /// </summary>
        public void ResetWeaponPassive()
        {
            if (MyWeapons.ContainsKey(CurrentWeaponTID))
            {
                int oldWeaponPassiveTID = CurrentWeaponPassiveTID;
                MyWeapons[CurrentWeaponTID].CurrentWeaponPassive = 0;

                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_CHANGED, oldWeaponPassiveTID, 0);
            }
        }

        /// <summary>
        /// Indexes MyWeapons directly, so weaponTID must be owned.
        /// </summary>
        public int GetWeaponPassive(int weaponTID)
        {
            return MyWeapons[weaponTID].CurrentWeaponPassive;
        }

        /// <summary>
        /// Returns null, not an empty array, for an unowned weapon.
        /// </summary>
        public int[] GetWeaponPassives(int weaponTID)
        {
            if (ContainsWeapon(weaponTID))
            {
                return MyWeapons[weaponTID].GetAllWeaponPassives();
            }
            return null;
        }

        public int GetWeaponPassiveLevel(int weaponTID, int passiveTID)
        {
            if (ContainsWeapon(weaponTID))
            {
                return MyWeapons[weaponTID].GetWeaponPassiveLevel(passiveTID);
            }
            return 0;
        }

        public int GetWeaponPassiveLevel(WeaponNames weaponName, WeaponPassiveNames passiveName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(passiveName);
            return GetWeaponPassiveLevel(weaponTID, passiveTID);
        }

        /// <summary>
        /// Does the same lookup as the two-argument overload but for the equipped weapon, and
        /// returns 0 when that weapon is not owned.
        /// </summary>
        public int GetWeaponPassiveLevel(int passiveTID)
        {
            if (ContainsWeapon(CurrentWeaponTID))
            {
                return MyWeapons[CurrentWeaponTID].GetWeaponPassiveLevel(passiveTID);
            }
            return 0;
        }

        /// <summary>
        /// Only a passive the weapon already holds is upgraded. The event and the log carry the
        /// level read back after the upgrade.
        /// </summary>
        public void LevelUpWeaponPassive(int weaponTID, int passiveTID)
        {
            if (ContainsWeapon(weaponTID) == true
                && MyWeapons[weaponTID].ContainsWeaponPassive(passiveTID) == true)
            {
                MyWeapons[weaponTID].UpgradeWeaponPassive(passiveTID);

                GlobalEvent<int, int, int>.Send(GlobalEventType.PLAYER_WEAPON_PASSIVE_LEVEL_UP, weaponTID, passiveTID, MyWeapons[weaponTID].GetWeaponPassiveLevel(passiveTID));
                LogInfo("'LevelUp' Weapon Passive - Weapon: {0}, WeaponPassive: {1}, Level: {2}",
                    LogString.ToLogString(BitConvert.IntToEnum32<WeaponNames>(weaponTID)),
                    LogString.ToLogString(BitConvert.IntToEnum32<WeaponPassiveNames>(passiveTID)),
                    MyWeapons[weaponTID].GetWeaponPassiveLevel(passiveTID));
            }
        }

        public void LevelUpWeaponPassive(WeaponNames weaponName, WeaponPassiveNames passiveName)
        {
            var weaponTID = BitConvert.Enum32ToInt<WeaponNames>(weaponName);
            var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(passiveName);
            LevelUpWeaponPassive(weaponTID, passiveTID);
        }

        /// <summary>
        /// index is a position in the weapon's passive list in the data. The resulting TID goes to
        /// LevelUpWeaponPassive, which ignores passives the weapon does not hold.
        /// </summary>
        public void LevelUpWeaponPassiveWithIndex(int weaponTID, int index)
        {
            WeaponData weaponData = JsonDataManager.FindWeaponDataClone(weaponTID);
            if (weaponData.WeaponPassives.Length > index)
            {
                var passiveTID = BitConvert.Enum32ToInt<WeaponPassiveNames>(weaponData.WeaponPassives[index]);
                LevelUpWeaponPassive(weaponTID, passiveTID);
            }
        }



        public static GameDataWeapon CreateDefault()
        {
            // Starts with Blade, Chainsaw and Katana owned and Blade equipped. No passives are
            // added here; they are filled in later by AddWeaponPassive(int), which AddWeapon and
            // SetWeapon call.
            XWeapon katana = new XWeapon(BitConvert.Enum32ToInt<WeaponNames>(WeaponNames.Blade));
            XWeapon chainsaw = new XWeapon(BitConvert.Enum32ToInt<WeaponNames>(WeaponNames.Chainsaw));
            XWeapon reaper = new XWeapon(BitConvert.Enum32ToInt<WeaponNames>(WeaponNames.Katana));

            Dictionary<int, XWeapon> defaultWeaponInfos = new Dictionary<int, XWeapon>();
            defaultWeaponInfos.Add(katana.WeaponTID, katana);
            defaultWeaponInfos.Add(chainsaw.WeaponTID, chainsaw);
            defaultWeaponInfos.Add(reaper.WeaponTID, reaper);

            return new GameDataWeapon()
            {
                MyWeapons = defaultWeaponInfos,
                CurrentWeaponTID = katana.WeaponTID
            };
        }

        /// <summary>
        /// Adds every passive listed in the weapon's data, None entries included, straight to
        /// weaponInfo with no ownership check, event or log. A null data record leaves weaponInfo
        /// unchanged.
        /// </summary>
        private static void AddDefaultWeaponPassive(int weaponTID, ref XWeapon weaponInfo)
        {
            WeaponData weaponData = JsonDataManager.FindWeaponDataClone(weaponTID);
            if (weaponData != null)
            {
                int weaponPassiveNameInt = 0;
                for (int i = 0; i < weaponData.WeaponPassives.Length; i++)
                {
                    weaponPassiveNameInt = BitConvert.Enum32ToInt<WeaponPassiveNames>(weaponData.WeaponPassives[i]);
                    weaponInfo.AddWeaponPassive(weaponPassiveNameInt, weaponTID);
                }
            }
        }

        void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        public void RemoveIngameData()
        {
        }
    }
}
