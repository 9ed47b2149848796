/*
 * Records the weapon enhances the player owns as a flat list of TIDs. Separately, it keeps saved
 * enhance lists per weapon for the armory and a single list for the stage. The code treats the
 * last digit of an enhance TID as its level: a family's base is the TID rounded down to a multiple
 * of 10, and levels 1 to 5 are base+1 to base+5. GetLevel, GetFirstEnhances and CheckMaxLevel all
 * rely on that layout. Add and Remove keep the list free of duplicates and send an event only when
 * it changes.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    /// <summary>
    /// 게임 데이터 - 강화
    /// </summary>
    [System.Serializable]
    public class GameDataEnhance
    {
        /// <summary>
        /// Owned enhance TIDs; Add keeps each TID at most once.
        /// </summary>
        public List<int> Enhances = new List<int>();
        public int[] HankEnhanceListInArmory;

        /// <summary>
        /// Holds at most one entry per weapon when filled through SetHankEnhanceListInArmory.
        /// </summary>
        public List<HankEnhancesInArmory> HankEnhancesInArmory = new List<HankEnhancesInArmory>();
        public List<int> HankEnhancesInStage = new List<int>();


        /// <summary>
        /// Duplicate TIDs are ignored silently; the added event fires only for a new TID.
        /// </summary>
        public void Add(int tid)
        {
            if (!Contains(tid))
            {
                Enhances.Add(tid);
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_WEAPON_ENHANCE_ADDED, tid);
            }
        }

        public void Remove(int tid)
        {
            if (Contains(tid))
            {
                Enhances.Remove(tid);
                GlobalEvent<int>.Send(GlobalEventType.PLAYER_WEAPON_ENHANCE_REMOVED, tid);
            }
        }

        public void Remove(EnhanceNames name)
        {
            Remove(BitConvert.Enum32ToInt(name));
        }

        /// <summary>
        /// Empties the owned enhances without removal events and leaves both Hank lists untouched.
        /// </summary>
        public void Clear()
        {
            Enhances.Clear();
        }

        public bool Contains(int tid)
        {
            if (Enhances == null || Enhances.Count == 0)
            {
                return false;
            }

            return Enhances.Contains(tid);
        }

        public bool Contains(EnhanceNames name)
        {
            return Contains(BitConvert.Enum32ToInt(name));
        }

        public int GetLevel(EnhanceNames enhanceName)
        {
            return GetLevel(BitConvert.Enum32ToInt(enhanceName));
        }

        /// <summary>
        /// Counts how many consecutive levels from 1 upward are owned, whatever the last digit of
        /// the argument. Example: 1023 gives base 1020. Owning 1021 and 1022 but not 1023 returns
        /// 2, owning 1022 without 1021 returns 0, and owning all five returns 5.
        /// </summary>
        public int GetLevel(int enhanceTID)
        {
            int baseTID = enhanceTID - enhanceTID % 10;

            for (int i = 1; i <= 5; i++)
            {
                if (!Contains(baseTID + i))
                {
                    return i - 1;
                }
            }

            return 5;
        }

        public int GetCount()
        {
            return Enhances.Count;
        }

        /// <summary>
        /// Looks up the data for each owned enhance and counts those whose WeaponName matches;
        /// enhances without data are skipped.
        /// </summary>
        public int GetCount(WeaponNames weaponName)
        {
            WeaponEnhanceData data = null;

            int count = 0;
            for (int i = 0; i < Enhances.Count; i++)
            {
                data = JsonDataManager.FindWeaponEnhanceDataClone(Enhances[i]);
                if (data != null)
                {
                    if (data.WeaponName == weaponName)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Keeps only TIDs ending in 1, so a family appears once, and only when its level 1 is
        /// owned; for example 1021 is kept but 1022 is not.
        /// </summary>
        public EnhanceNames[] GetFirstEnhances()
        {
            List<EnhanceNames> list = new List<EnhanceNames>();

            for (int i = 0; i < Enhances.Count; i++)
            {
                if (Enhances[i] % 10 == 1)
                {
                    EnhanceNames enhanceName = BitConvert.IntToEnum32<EnhanceNames>(Enhances[i]);
                    list.Add(enhanceName);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Expects a level-1 TID and checks for the TID four above it; for example, 1021 checks
        /// whether 1025 is owned.
        /// </summary>
        public bool CheckMaxLevel(int enhanceTID)
        {
            return Contains(enhanceTID + 4);
        }

        public bool CheckMaxLevel(EnhanceNames enhanceName)
        {
            return CheckMaxLevel(BitConvert.Enum32ToInt(enhanceName));
        }

        /// <summary>
        /// Replaces the stored array of the weapon's existing entry, or appends a new entry, so
        /// this method never creates a second entry for a weapon.
        /// </summary>
        public void SetHankEnhanceListInArmory(WeaponNames weaponName, EnhanceNames[] enhances)
        {
            for (int i = 0; i < HankEnhancesInArmory.Count; i++)
            {
                if (HankEnhancesInArmory[i].WeaponName == weaponName)
                {
                    HankEnhancesInArmory[i].Enhances = enhances.ToInt();
                    return;
                }
            }
            HankEnhancesInArmory.Add(new HankEnhancesInArmory { WeaponName = weaponName, Enhances = enhances.ToInt() });
        }

        /// <summary>
        /// Returns null, not an empty array, when the weapon has no entry.
        /// </summary>
        public EnhanceNames[] GetHankEnhanceListInArmory(WeaponNames weaponName)
        {
            for (int i = 0; i < HankEnhancesInArmory.Count; i++)
            {
                if (HankEnhancesInArmory[i].WeaponName == weaponName)
                {
                    return HankEnhancesInArmory[i].Enhances.ToEnhances();
                }
            }
            return null;
        }

        public void ClearHankEnhanceListInArmory()
        {
            HankEnhancesInArmory.Clear();
        }

        /// <summary>
        /// Replaces the whole stage list rather than merging into it.
        /// </summary>
        public void SetHankEnhanceListInStage(EnhanceNames[] enhances)
        {
            HankEnhancesInStage.Clear();
            HankEnhancesInStage.AddRange(enhances.ToInt());
        }

        public EnhanceNames[] GetHankEnhanceListInStage()
        {
            return HankEnhancesInStage.ToArray().ToEnhances();
        }

        public void ClearHankEnhanceListInStage()
        {
            HankEnhancesInStage.Clear();
        }

        /// <summary>
        /// Starts with empty lists and a null HankEnhanceListInArmory.
        /// </summary>
        public static GameDataEnhance CreateDefault()
        {
            GameDataEnhance newData = new GameDataEnhance();
            newData.Enhances = new List<int>();

            newData.HankEnhancesInArmory = new List<HankEnhancesInArmory>();
            newData.HankEnhancesInStage = new List<int>();
            newData.HankEnhanceListInArmory = null;

            return newData;
        }
    }

    /// <summary>
    /// One weapon's armory enhance list, kept as int TIDs and converted to EnhanceNames when read.
    /// </summary>
    public class HankEnhancesInArmory
    {
        public WeaponNames WeaponName;
        public int[] Enhances;
    }
}
