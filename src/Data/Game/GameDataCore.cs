/*
 * Tracks the player's cores and which core fills each attack slot. MyCores maps a core TID to its
 * XCore, and PlayerAttacks maps an attack method to the TID of the core in that slot, so Add,
 * Remove and the slot helpers must keep the two maps in step. Adding a core that is already held
 * levels it up instead of adding it again. A new Weapon core clears the Weapon, Attack and Skill
 * slots and removes the old weapon core, while a core of any other method evicts the previous
 * holder of its slot. Grade and level changes all go through Set, which raises the change events;
 * Add and Remove raise their own events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    /// <summary>
    /// 게임 데이터 - 코어
    /// </summary>

    [System.Serializable]
    public class GameDataCore
    {
        /// <summary> 계산을 위해서 구성으로 잡는 코어 ID </summary>
        public Dictionary<int, XCore> MyCores = new Dictionary<int, XCore>();
        /// <summary>
        /// AddPlayerAttack never stores None as a key, and Dictionary.Add means each method can
        /// hold only one core TID at a time.
        /// </summary>
        public Dictionary<CoreAttackMethods, int> PlayerAttacks = new Dictionary<CoreAttackMethods, int>();

        /// <summary>
        /// Each read builds a new array from the dictionary, so a loop that reads Cores[i] rebuilds
        /// the array on every access.
        /// </summary>
        public int[] CoreKeys => MyCores.Keys.ToArray();
        public XCore[] Cores => MyCores.Values.ToArray();
        /// <summary>
        /// Returns 0 instead of throwing when MyCores is null.
        /// </summary>
        public int CoreCount => (MyCores != null) ? MyCores.Count : 0;


        public void Add(CoreNames coreName, Grades grade)
        {
            Add(BitConvert.Enum32ToInt(coreName), grade);
        }

        /// <summary>
        /// TID 0 is ignored, and a TID with no core data adds nothing. A core that is already held
        /// is levelled up through LevelUp, so repeated Add calls for one TID raise its level until
        /// MaxLevel stops them.
        /// </summary>
        public void Add(int tid, Grades grade)
        {
            if (tid == 0)
            {
                return;
            }

            if (ContainsKey(tid))
            {
                LevelUp(tid);
                return;
            }

            CoreData coreData = JsonDataManager.FindCoreDataClone(tid);

            if (coreData == null)
            {
                return;
            }

            XCore core = new XCore(tid, BitConvert.Enum32ToInt(grade));
            // The slot is claimed before the core joins MyCores. Because of this order, the
            // Remove(data.TID) inside AddPlayerAttack finds nothing for the new core, and only the
            // slot's previous holder is evicted.
            AddPlayerAttack(coreData);
            MyCores.Add(tid, core);
            if (coreData.CoreAttackMethod == CoreAttackMethods.Active)
            {
                GlobalEvent.Send(GlobalEventType.PLAYER_HYPER_CORE_ADDED);
            }

            // Sent for every new core, after the hyper event that only Active cores raise,
            // carrying the grade and level stored on the new XCore.
            GlobalEvent<int, int, int>.Send(GlobalEventType.PLAYER_CORE_ADDED, tid, core.Grade, core.Level);
        }

        /// <summary>
        /// A Weapon core replaces the whole weapon set. RemoveAttackOrSkill drops the old Weapon
        /// core from MyCores and frees the Attack and Skill slots, but the cores in those slots
        /// stay in MyCores. Any method other than None evicts whichever core held that slot.
        /// </summary>
        private void AddPlayerAttack(CoreData data)
        {
            if (data.CoreAttackMethod == CoreAttackMethods.Weapon)
            {
                RemoveAttackOrSkill();
                PlayerAttacks.Add(data.CoreAttackMethod, data.TID);
                return;
            }

            if (data.CoreAttackMethod != CoreAttackMethods.None)
            {
                // Removing the previous holder also clears its slot through RemovePlayerAttack.
                // That is what lets the Add below succeed, since Dictionary.Add throws on a key
                // that is already present.
                if (PlayerAttacks.ContainsKey(data.CoreAttackMethod))
                {
                    Remove(PlayerAttacks[data.CoreAttackMethod]);
                    Remove(data.TID);
                }

                PlayerAttacks.Add(data.CoreAttackMethod, data.TID);
            }
        }

        /// <summary>
        /// TIDs that are not held are ignored. Removing a Weapon core also empties the Attack and
        /// Skill slots, while any other core clears only the slot of its own method. Events fire
        /// after the state has changed, the hyper event first for Active cores.
        /// </summary>
        public void Remove(int tid)
        {
            if (ContainsKey(tid) == false)
            {
                return;
            }

            CoreData data = JsonDataManager.FindCoreDataClone(tid);

            // The core leaves MyCores before its attack slot is cleared, so the Remove that a
            // Weapon removal re-enters through RemoveAttackOrSkill finds it gone and does nothing.
            MyCores.Remove(tid);

            if (data.CoreAttackMethod == CoreAttackMethods.Weapon)
            {
                RemoveAttackOrSkill();
            }
            else
            {
                RemovePlayerAttack(data);
            }

            if (data.CoreAttackMethod == CoreAttackMethods.Active)
            {
                GlobalEvent.Send(GlobalEventType.PLAYER_HYPER_CORE_REMOVED);
            }

            GlobalEvent<int>.Send(GlobalEventType.PLAYER_CORE_REMOVED, tid);
        }

        /// <summary>
        /// Clears the slot keyed by the core's method, whichever TID it currently maps to.
        /// </summary>
        private void RemovePlayerAttack(CoreData data)
        {
            if (PlayerAttacks.ContainsKey(data.CoreAttackMethod))
            {
                PlayerAttacks.Remove(data.CoreAttackMethod);
            }
        }

        /// <summary>
        /// The Weapon slot is removed before Remove is called on its core. When Remove re-enters
        /// this method for that Weapon core, the slot is already gone, so the recursion stops after
        /// one level. Attack and Skill entries are only unmapped, and their cores remain in
        /// MyCores.
        /// </summary>
        public void RemoveAttackOrSkill()
        {
            if (PlayerAttacks.ContainsKey(CoreAttackMethods.Weapon))
            {
                int playerCoreWeaponTID = PlayerAttacks[CoreAttackMethods.Weapon];
                PlayerAttacks.Remove(CoreAttackMethods.Weapon);
                Remove(playerCoreWeaponTID);
            }

            if (PlayerAttacks.ContainsKey(CoreAttackMethods.Attack))
            {
                PlayerAttacks.Remove(CoreAttackMethods.Attack);
            }

            if (PlayerAttacks.ContainsKey(CoreAttackMethods.Skill))
            {
                PlayerAttacks.Remove(CoreAttackMethods.Skill);
            }
        }

        /// <summary>
        /// Empties both maps without sending any removal events.
        /// </summary>
        public void Clear()
        {
            MyCores.Clear();

            PlayerAttacks.Clear();
        }

        /// <summary>
        /// Returns false for a null or empty map instead of throwing.
        /// </summary>
        public bool ContainsKey(int tid)
        {
            if (MyCores == null || MyCores.Count == 0)
            {
                return false;
            }

            return MyCores.ContainsKey(tid);
        }

        public bool ContainsKey(CoreNames coreName)
        {
            return ContainsKey(BitConvert.Enum32ToInt(coreName));
        }

        /// <summary>
        /// 해당 종류의 Core 중 MaxLevel에 도달하지 않은 Core가 있는지 확인
        /// </summary>
        public bool ContainsCore(CoreTypes coreType)
        {
            if (MyCores == null || MyCores.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < Cores.Length; i++)
            {
                if (Cores[i].GetCoreType() == coreType)
                {
                    CoreData coreData = JsonDataManager.FindCoreDataClone(Cores[i].TID);
                    if (coreData != null)
                    {
                        // A MaxLevel of 0 or less means no cap, matching LevelUp, so such a core
                        // always counts. Example: with MaxLevel 3, a core at Level 2 returns true,
                        // while one at Level 3 makes the search continue. Cores with no data are
                        // skipped.
                        if (coreData.MaxLevel <= 0 ||
                            Cores[i].Level < coreData.MaxLevel)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool ContainsMethod(CoreAttackMethods method)
        {
            return PlayerAttacks.ContainsKey(method);
        }

        /// <summary>
        /// Attack and Skill fall back to the Weapon slot only when their own slot is empty.
        /// Example: a Skill request with no Skill core, while Weapon maps to TID 301, returns core
        /// 301. Returns null when the final slot is empty.
        /// </summary>
        public XCore Find(AttackMethods method)
        {
            CoreAttackMethods methodType = XAttackComparer.ConvertToCore(method);

            if (methodType == CoreAttackMethods.Attack ||
                methodType == CoreAttackMethods.Skill)
            {
                if (PlayerAttacks.ContainsKey(methodType) == false)
                {
                    methodType = CoreAttackMethods.Weapon;
                }
            }

            if (PlayerAttacks.ContainsKey(methodType))
            {
                return Find(PlayerAttacks[methodType]);
            }

            return null;
        }

        public XCore Find(int tid)
        {
            if (ContainsKey(tid))
            {
                return MyCores[tid];
            }

            return null;
        }

        public XCore Find(CoreNames coreName)
        {
            return Find(BitConvert.Enum32ToInt(coreName));
        }

        /// <summary>
        /// None and unmapped methods yield null.
        /// </summary>
        public XCore Find(CoreAttackMethods coreAttackMethod)
        {
            if (coreAttackMethod != CoreAttackMethods.None)
            {
                if (PlayerAttacks.ContainsKey(coreAttackMethod))
                {
                    return Find(PlayerAttacks[coreAttackMethod]);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an empty array, never null, when no held core matches. The entries are the
        /// results of Clone() rather than the stored XCore objects.
        /// </summary>
        public XCore[] FindCoresByType(CoreTypes coreType)
        {
            List<XCore> cores = new List<XCore>();
            for (int i = 0; i < Cores.Length; i++)
            {
                if (coreType == Cores[i].GetCoreType())
                {
                    cores.Add(Cores[i].Clone());
                }
            }
            return cores.ToArray();
        }

        public CoreTypes FindCoreType(CoreAttackMethods coreAttackMethod)
        {
            if (coreAttackMethod != CoreAttackMethods.None)
            {
                if (PlayerAttacks.ContainsKey(coreAttackMethod))
                {
                    return Find(PlayerAttacks[coreAttackMethod]).GetCoreType();
                }
            }

            return CoreTypes.None;
        }

        /// <summary>
        /// Unlike Find(AttackMethods), Attack and Skill are always redirected to the Weapon slot,
        /// even when an Attack or Skill core holds its own slot.
        /// </summary>
        public CoreTypes FindCoreType(AttackMethods attackMethod)
        {
            CoreAttackMethods methodType = XAttackComparer.ConvertToCore(attackMethod);

            if (methodType == CoreAttackMethods.Attack ||
                methodType == CoreAttackMethods.Skill)
            {
                methodType = CoreAttackMethods.Weapon;
            }

            return FindCoreType(methodType);
        }

        /// <summary>
        /// A capped core (MaxLevel above 0) refuses to rise when it is at or past the cap, logging
        /// an error, or when its level is negative, logging a warning. An uncapped core always
        /// rises by one. Example: with MaxLevel 5, level 4 goes to 5; the next call logs an error
        /// and leaves the level at 5. The change goes through Set so that listeners are told.
        /// </summary>
        public void LevelUp(int tid)
        {
            if (!ContainsKey(tid))
            {
                return;
            }

            CoreData data = JsonDataManager.FindCoreDataClone(tid);
            if (0 < data.MaxLevel)
            {
                if (MyCores[tid].Level >= data.MaxLevel)
                {
                    Log.Error("Failed to Level up Core. {0} is Max Level. {1}/{2}", LogString.ToLogString(data.Name), MyCores[tid].Level, data.MaxLevel);
                    return;
                }

                if (MyCores[tid].Level < 0)
                {
                    LogWarning("Failed to Level up Core. The level is below 0. ", LogString.ToLogString(data.Name));
                    return;
                }

                Set(tid, MyCores[tid].Grade, MyCores[tid].Level + 1);
            }
            else
            {
                Set(tid, MyCores[tid].Grade, MyCores[tid].Level + 1);
            }
        }

        public void LevelDown(int tid)
        {
            if (!ContainsKey(tid))
            {
                return;
            }

            // Only a level of exactly 1 removes the core, along with Remove's slot clean-up and
            // events; any other level drops by one through Set.
            if (MyCores[tid].Level == 1)
            {
                Remove(tid);
            }
            else
            {
                Set(tid, MyCores[tid].Grade, MyCores[tid].Level - 1);
            }
        }

        public void Upgrade(int tid)
        {
            if (!ContainsKey(tid))
            {
                return;
            }

            int level = MyCores[tid].Level;
            // Grade rises by one but never past the integer value of Grades.Epic. At Epic the call
            // still runs Set and resends the change event with the same grade.
            int grade = MyCores[tid].Grade + 1;
            grade = Mathf.Min(BitConvert.Enum32ToInt(Grades.Epic), grade);

            Set(tid, grade, level);
        }

        public void Downgrade(int tid)
        {
            if (!ContainsKey(tid))
            {
                return;
            }

            // Grade falls by one with a floor of 1, so a grade-1 core stays at 1; the level is
            // kept.
            Set(tid, Mathf.Max(1, MyCores[tid].Grade - 1), MyCores[tid].Level);
        }

        /// <summary>
        /// Writes grade and level exactly as given, with no range check, so callers own the bounds;
        /// unheld TIDs are ignored. LevelUp, LevelDown, Upgrade and Downgrade all pass through here
        /// to raise PLAYER_CORE_INFO_CHANGED, plus the hyper-core event for Active cores.
        /// </summary>
        public void Set(int tid, int grade, int level)
        {
            if (!ContainsKey(tid))
            {
                return;
            }

            MyCores[tid].Grade = grade;
            MyCores[tid].Level = level;

            CoreData data = JsonDataManager.FindCoreDataClone(tid);
            if (data.CoreAttackMethod == CoreAttackMethods.Active)
            {
                GlobalEvent.Send(GlobalEventType.PLAYER_HYPER_CORE_CHANGED);
            }

            GlobalEvent<int, int, int>.Send(GlobalEventType.PLAYER_CORE_INFO_CHANGED, tid, MyCores[tid].Grade, MyCores[tid].Level);
        }

        #region Log

        /// <summary>
        /// Both helpers tag messages with the GameData category before passing them to
        /// AssetManager.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        #endregion // Log

        #region Static

        /// <summary>
        /// Assigns fresh empty maps, so a default instance holds no cores and no attack slots.
        /// </summary>
        public static GameDataCore CreateDefault()
        {
            GameDataCore newData = new GameDataCore();
            newData.MyCores = new Dictionary<int, XCore>();
            newData.PlayerAttacks = new Dictionary<CoreAttackMethods, int>();

            return newData;
        }

        #endregion // Static
    }
}
