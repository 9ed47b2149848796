/*
 * Tracks the drone weapons the player owns, keyed by TID with a level for each, and which one is
 * selected in Current, where 0 means none. Add never selects a weapon. Select and Deselect change
 * Current and send events, while Remove, a Downgrade below level 1, and Clear reset it silently. A
 * default instance already owns one weapon and has it selected.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    /// <summary>
    /// 게임 데이터 드론의 무기
    /// </summary>
    [System.Serializable]
    public class GameDataDroneWeapon
    {
        /// <summary>
        /// TID of the selected weapon, or 0; only Select sets it to a held TID.
        /// </summary>
        public int Current;
        public Dictionary<int, XDroneWeapon> MyDroneWeapons = new Dictionary<int, XDroneWeapon>();

        public int Count => MyDroneWeapons.Count;


        /// <summary>
        /// The parameters named droneTID are used as weapon keys throughout. A TID that is already
        /// held is ignored, so its level is kept. New weapons start at level 1 and are not
        /// selected.
        /// </summary>
        public void Add(int droneTID)
        {
            if (!ContainsKey(droneTID))
            {
                MyDroneWeapons.Add(droneTID, new XDroneWeapon { TID = droneTID, Level = 1 });
            }
        }

        public void Add(CharacterNames droneName)
        {
            Add(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Current is cleared when the removed weapon was the selected one.
        /// </summary>
        public void Remove(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                MyDroneWeapons.Remove(droneTID);
                if (Current == droneTID)
                {
                    Current = 0;
                }
            }
        }

        public void Remove(CharacterNames droneName)
        {
            Remove(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Empties the collection and the selection without sending events.
        /// </summary>
        public void Clear()
        {
            MyDroneWeapons.Clear();
            Current = 0;
        }

        /// <summary>
        /// Returns false for a null or empty map instead of throwing.
        /// </summary>
        public bool ContainsKey(int droneTID)
        {
            if (MyDroneWeapons == null || MyDroneWeapons.Count == 0)
            {
                return false;
            }

            return MyDroneWeapons.ContainsKey(droneTID);
        }

        public bool ContainsKey(CharacterNames droneName)
        {
            return ContainsKey(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Returns the stored object, so level edits made through it change the saved data
        /// directly; returns null when the weapon is not held.
        /// </summary>
        public XDroneWeapon Find(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                return MyDroneWeapons[droneTID];
            }

            return null;
        }

        public XDroneWeapon Find(CharacterNames droneName)
        {
            return Find(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Level has no upper bound; unheld TIDs are ignored.
        /// </summary>
        public void Upgrade(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                MyDroneWeapons[droneTID].Level++;
            }
        }

        public void Upgrade(CharacterNames droneName)
        {
            Upgrade(BitConvert.Enum32ToInt(droneName));
        }

        public void Downgrade(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                // Falling below level 1 removes the weapon.
                MyDroneWeapons[droneTID].Level--;
                if (MyDroneWeapons[droneTID].Level < 1)
                {
                    Remove(droneTID);
                }
            }
        }

        public void Downgrade(CharacterNames droneName)
        {
            Downgrade(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// 보유한 드론 무기를 현재 선택된 무기로 설정한다.
        /// </summary>
        public void Select(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                Current = droneTID;
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_CHARACTER_DRONE_WEAPON_SELECTED, droneTID);
            }
        }

        /// <summary>
        /// Only a weapon that is both held and currently selected can be deselected; otherwise
        /// nothing happens and no event fires.
        /// </summary>
        public void Deselect(int droneTID)
        {
            if (ContainsKey(droneTID) && Current == droneTID)
            {
                Current = 0;
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_CHARACTER_DRONE_WEAPON_DESELECTED, droneTID);
            }
        }

        /// <summary>
        /// Starts with WeaponDroneNo1 owned at level 1 and set as Current, so default data begins
        /// with a weapon selected.
        /// </summary>
        public static GameDataDroneWeapon CreateDefault()
        {
            Dictionary<int, XDroneWeapon> myDroneWeapons = new Dictionary<int, XDroneWeapon>();

            // 보유한 드론 보조 무기를 추가
            // 기본적으로 드론1번의 보조무기를 추가해준다.
            int weaponTID = BitConvert.Enum32ToInt(WeaponNames.WeaponDroneNo1);
            XDroneWeapon droneWeapon = new XDroneWeapon();
            droneWeapon.TID = weaponTID;
            droneWeapon.Level = 1;
            myDroneWeapons.Add(droneWeapon.TID, droneWeapon);

            GameDataDroneWeapon gameData = new GameDataDroneWeapon()
            {
                MyDroneWeapons = myDroneWeapons,
                Current = weaponTID
            };

            return gameData;
        }
    }

    /// <summary>
    /// One owned weapon's TID and level.
    /// </summary>
    [System.Serializable]
    public class XDroneWeapon
    {
        public int TID;
        public int Level;
    }
}
