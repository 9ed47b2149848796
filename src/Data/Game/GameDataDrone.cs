/*
 * Keeps the drones the player owns, keyed by TID with a level for each, plus the current drone.
 * CurrentDrone holds the selected TID, with 0 meaning none. Add makes the first drone current, and
 * Select and Deselect change the selection and send events. Remove, a Downgrade below level 1, and
 * Clear reset the selection silently when the current drone goes.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    /// <summary>
    /// 게임 데이터 드론
    /// </summary>
    [System.Serializable]
    public class GameDataDrone
    {
        /// <summary>
        /// TID of the selected drone, or 0 for none; Select only ever sets it to a held TID.
        /// </summary>
        public int CurrentDrone;
        public Dictionary<int, XDrone> MyDrones = new Dictionary<int, XDrone>();

        public int Count => MyDrones.Count;
        public CharacterNames CurrentDroneName => BitConvert.IntToEnum32<CharacterNames>(CurrentDrone);


        /// <summary>
        /// A TID that is already held is ignored, so its level is not reset. New drones start at
        /// level 1. A drone added to an empty collection becomes current silently, without a
        /// selection event.
        /// </summary>
        public void Add(int droneTID)
        {
            if (!ContainsKey(droneTID))
            {
                if (MyDrones.Count == 0)
                {
                    CurrentDrone = droneTID;
                }
                MyDrones.Add(droneTID, new XDrone { TID = droneTID, Level = 1 });
            }
        }

        public void Add(CharacterNames droneName)
        {
            Add(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// CurrentDrone is cleared whenever it equals the TID, even if that drone was not held, and
        /// no event is sent.
        /// </summary>
        public void Remove(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                MyDrones.Remove(droneTID);
            }

            if (CurrentDrone == droneTID)
            {
                CurrentDrone = 0;
            }
        }

        public void Remove(CharacterNames droneName)
        {
            Remove(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Drops all drones and the selection without sending events.
        /// </summary>
        public void Clear()
        {
            MyDrones.Clear();
            CurrentDrone = 0;
        }

        /// <summary>
        /// Returns false for a null or empty map instead of throwing.
        /// </summary>
        public bool ContainsKey(int droneTID)
        {
            if (MyDrones == null || MyDrones.Count == 0)
            {
                return false;
            }

            return MyDrones.ContainsKey(droneTID);
        }

        public bool ContainsKey(CharacterNames droneName)
        {
            return ContainsKey(BitConvert.Enum32ToInt(droneName));
        }

        public XDrone Find(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                return MyDrones[droneTID];
            }

            return null;
        }

        public XDrone Find(CharacterNames droneName)
        {
            return Find(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Level has no upper limit; unheld TIDs are ignored.
        /// </summary>
        public void Upgrade(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                MyDrones[droneTID].Level++;
            }
        }

        public void Upgrade(CharacterNames droneName)
        {
            Upgrade(BitConvert.Enum32ToInt(droneName));
        }

        /// <summary>
        /// Example: a level-1 drone goes to 0 and is removed. If it was selected, CurrentDrone is
        /// cleared without a deselect event.
        /// </summary>
        public void Downgrade(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                MyDrones[droneTID].Level--;
                if (MyDrones[droneTID].Level < 1)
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
        /// 보유한 드론을 현재 드론으로 선택
        /// </summary>
        public void Select(int droneTID)
        {
            if (ContainsKey(droneTID))
            {
                CurrentDrone = droneTID;
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_CHARACTER_DRONE_SELECTED, droneTID);
            }
        }

        /// <summary>
        /// Does nothing, and sends no event, unless this TID is both held and current.
        /// </summary>
        public void Deselect(int droneTID)
        {
            if (ContainsKey(droneTID) && CurrentDrone == droneTID)
            {
                CurrentDrone = 0;
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_CHARACTER_DRONE_DESELECTED, droneTID);
            }
        }

        /// <summary>
        /// Owns DroneNo0 at level 1, but CurrentDrone keeps its default of 0, so no drone is
        /// selected until Select is called.
        /// </summary>
        public static GameDataDrone CreateDefault()
        {
            Dictionary<int, XDrone> myDrones = new Dictionary<int, XDrone>();

            // 드론1을 기본값으로 넣어준다
            int tid = BitConvert.Enum32ToInt(CharacterNames.DroneNo0);
            XDrone drone = new XDrone { TID = tid, Level = 1 };
            myDrones.Add(tid, drone);

            GameDataDrone gameData = new GameDataDrone()
            {
                MyDrones = myDrones
            };

            return gameData;
        }
    }

    /// <summary>
    /// One owned drone: its TID and its level. Downgrade keeps the level at 1 or above by removing
    /// the drone.
    /// </summary>
    [System.Serializable]
    public class XDrone
    {
        public int TID;
        public int Level;
    }
}
