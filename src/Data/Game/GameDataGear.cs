/*
 * Keeps the player's owned gear as a map from gear ID to an XGear holding its level, along with
 * which owned gear is the active one and how many uses it has. The GearNames overloads convert the
 * name to an int and forward to the int versions, which do the work. Most changes are logged
 * through AssetManager. Adding, removing, levelling up and registering or unregistering the active
 * gear also send a GlobalEvent. A separate list of gear IDs can be set from GearNames, read back
 * as GearNames, and cleared.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace ObmeRix.Data.Game
{
    [Serializable]
    public class GameDataGear
    {
        /// <summary>
        /// Gear IDs stored as ints; null and an empty array both read back as null from
        /// GetDjangoGearListInJazzBar.
        /// </summary>
        public int[] DjangoGearListInJazzBar;

        /// <summary>
        /// ID of the registered active gear, with 0 meaning none is registered; RemoveActive and
        /// SetActiveGearCount both test for 0.
        /// </summary>
        public int ActiveGear;
        /// <summary>
        /// Count taken from the gear data's ActiveCount when the active gear is added or upgraded,
        /// and reset to 0 on unregister.
        /// </summary>
        public int ActiveGearCount;

        /// <summary>
        /// Keyed by gear ID, and each entry's key matches its XGear.TID; a gear is present only
        /// while its level is at least 1.
        /// </summary>
        public Dictionary<int, XGear> MyGears = new Dictionary<int, XGear>();

        /// <summary>
        /// Converts the name with BitConvert.Enum32ToInt and forwards to the int overload, as do
        /// the other GearNames overloads below.
        /// </summary>
        public void Add(GearNames name)
        {
            Add(BitConvert.Enum32ToInt(name));
        }

        public void Remove(GearNames name)
        {
            Remove(BitConvert.Enum32ToInt(name));
        }

        public bool ContainsKey(GearNames name)
        {
            return ContainsKey(BitConvert.Enum32ToInt(name));
        }

        public XGear Find(GearNames name)
        {
            return Find(BitConvert.Enum32ToInt(name));
        }

        public void Upgrade(GearNames name)
        {
            Upgrade(BitConvert.Enum32ToInt(name));
        }

        public void Downgrade(GearNames name)
        {
            Downgrade(BitConvert.Enum32ToInt(name));
        }

        public void RegisterActive(GearNames gearName)
        {
            RegisterActive(BitConvert.Enum32ToInt(gearName));
        }

        public void Add(int tid)
        {
            // A new gear starts at level 1, while adding a gear already owned raises its level by
            // one through Upgrade instead.
            if (ContainsKey(tid) == false)
            {
                LogInfo("게임 데이터에 기어를 추가합니다. {0}, {1}", tid, LogString.ToLogString(BitConvert.IntToEnum32<GearNames>(tid)));

                XGear addGear = new XGear
                {
                    TID = tid,
                    Level = 1,
                };
                MyGears.Add(tid, addGear);

                GearData gearData = JsonDataManager.FindGearDataClone(tid);
                // Gear data is looked up only after the entry is stored, so a lookup failure
                // leaves the gear added without any event sent.
                if (gearData.Grade == Grades.Active)
                {
                    // Only one active gear is kept: the previous one is removed from MyGears, then
                    // the active fields are cleared, then the new one is registered.
                    RemoveActive();
                    UnregisterActive();

                    RegisterActive(gearData.Name);
                    // Must follow RegisterActive, because SetActiveGearCount only stores the count
                    // when ActiveGear is non-zero.
                    SetActiveGearCount(gearData.ActiveCount);
                }

                GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_ADDED, tid);
            }
            else
            {
                // Re-adding an owned gear counts as an upgrade, so at max level the call does
                // nothing.
                Upgrade(tid);
            }
        }

        public void Remove(int tid)
        {
            if (ContainsKey(tid))
            {
                LogInfo("게임 데이터에 기어를 삭제합니다. {0}, {1}", tid, LogString.ToLogString(BitConvert.IntToEnum32<GearNames>(tid)));
                MyGears.Remove(tid);
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_REMOVED, tid);
            }
        }

        public void RemoveActive()
        {
            // 0 is the no-active-gear value, so there is nothing to remove.
            if (ActiveGear != 0)
            {
                Remove(ActiveGear);
            }
        }

        public bool ContainsKey(int tid)
        {
            // Also tolerates a null map, so the other methods that check membership through this
            // never dereference a null MyGears.
            if (MyGears == null || MyGears.Count == 0)
            {
                return false;
            }
            return MyGears.ContainsKey(tid);
        }

        public XGear Find(int tid)
        {
            if (ContainsKey(tid))
            {
                return MyGears[tid];
            }
            return null;
        }

        public void Upgrade(int tid)
        {
            if (ContainsKey(tid) == false)
            {
                return;
            }

            GearData gearData = JsonDataManager.FindGearDataClone(tid);
            // Stops at the cap; with MaxLevel 3, level 2 becomes 3, and a further call at level 3
            // returns here without logging or sending an event.
            if (gearData.MaxLevel <= MyGears[tid].Level)
            {
                return;
            }

            LogInfo("게임 데이터의 기어를 업그레이드 합니다. {0}, {1}, level: {2}",
                    tid, LogString.ToLogString(BitConvert.IntToEnum32<GearNames>(tid)), MyGears[tid].Level + 1);
            MyGears[tid].Level++;

            // An active-grade gear is registered again and its count is reset from the data on
            // each level-up.
            if (gearData.Grade == Grades.Active)
            {
                RegisterActive(gearData.Name);
                SetActiveGearCount(gearData.ActiveCount);
            }

            GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_GEAR_LEVEL_UP, tid, MyGears[tid].Level);
        }

        public void Downgrade(int tid)
        {
            if (ContainsKey(tid))
            {
                LogInfo("게임 데이터의 기어를 다운그레이드 합니다. {0}, {1}, level: {2}",
                    tid, LogString.ToLogString(BitConvert.IntToEnum32<GearNames>(tid)), MyGears[tid].Level - 1);

                MyGears[tid].Level--;
                // Going from level 1 to 0 deletes the entry through Remove, which sends
                // PLAYER_GEAR_REMOVED; ActiveGear and ActiveGearCount are left unchanged here.
                if (MyGears[tid].Level < 1)
                {
                    Remove(tid);
                }
            }
        }

        public void RegisterActive(int gearTID)
        {
            LogInfo("게임 데이터의 액티브 기어를 등록합니다. {0}->{1}",
                    LogString.ToLogString(ActiveGearName), LogString.ToLogString(BitConvert.IntToEnum32<GearNames>(gearTID)));

            // Only sets the ID; ActiveGearCount keeps its previous value until SetActiveGearCount
            // is called.
            ActiveGear = gearTID;

            GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_ACTIVE_REGISTERED, gearTID);
        }

        public void UnregisterActive()
        {
            LogInfo("게임 데이터의 액티브 기어를 등록 해제합니다. {0}", LogString.ToLogString(ActiveGearName));

            ActiveGear = 0;
            ActiveGearCount = 0;

            GlobalEvent.Send(GlobalEventType.PLAYER_GEAR_ACTIVE_UNREGISTERED);
        }

        public void SetActiveGearCount(int activeCoreCount)
        {
            // Without a registered active gear the count is not stored and an error is logged
            // instead.
            if (ActiveGear != 0)
            {
                ActiveGearCount = activeCoreCount;
                LogInfo("게임 데이터의 액티브 기어 개수를 설정합니다. {0}, Count: {1}", LogString.ToLogString(ActiveGearName), ActiveGearCount);
            }
            else
            {
                Log.Error("게임 데이터의 액티브 기어 개수를 설정할 수 없습니다. 설정된 액티브 기어가 없습니다.");
            }
        }

        public void SetDjangoGearListInJazzBar(GearNames[] gears)
        {
            // Replaces any earlier list outright; a null argument throws here.
            DjangoGearListInJazzBar = new int[gears.Length];

            for (int i = 0; i < gears.Length; i++)
            {
                DjangoGearListInJazzBar[i] = BitConvert.Enum32ToInt(gears[i]);
                LogInfo("게임 데이터 재즈바 쟝의 기어 리스트를 설정합니다. {0}, Count: {1}",
                        LogString.ToLogString(gears[i]), gears.Length);
            }
        }

        public GearNames[] GetDjangoGearListInJazzBar()
        {
            // Null and empty both return null, so callers see one "no list" value.
            if (DjangoGearListInJazzBar == null) { return null; }
            if (DjangoGearListInJazzBar.Length == 0) { return null; }

            GearNames[] gearNames = new GearNames[DjangoGearListInJazzBar.Length];
            for (int i = 0; i < DjangoGearListInJazzBar.Length; i++)
            {
                gearNames[i] = BitConvert.IntToEnum32<GearNames>(DjangoGearListInJazzBar[i]);
            }
            return gearNames;
        }

        public void ClearDjangoGearListInJazzBar()
        {
            DjangoGearListInJazzBar = null;
            LogInfo("게임 데이터 재즈바 쟝의 기어 리스트를 초기화합니다.");
        }

        public static GameDataGear CreateDefault()
        {
            return new GameDataGear
            {
                MyGears = new Dictionary<int, XGear>(),

                DjangoGearListInJazzBar = null,

                ActiveGear = 0,
                ActiveGearCount = 0,
            };
        }

        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Gear, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Gear, format, args);
        }

        public GearNames ActiveGearName => BitConvert.IntToEnum32<GearNames>(ActiveGear);

        public int Count => MyGears.Count;

        /// <summary>
        /// Keys and Values return null rather than an empty array when no gear is owned, and each
        /// call builds a new array.
        /// </summary>
        public int[] Keys => (MyGears != null) && (MyGears.Count > 0) ? MyGears.Keys.ToArray() : null;

        public XGear[] Values => (MyGears != null) && (MyGears.Count > 0) ? MyGears.Values.ToArray() : null;
    }
}
