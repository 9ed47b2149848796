/*
 * Holds a character's learned traits keyed by TID, the trait points to spend, and the presets that
 * slot trait TIDs by type and step. Each TraitNames overload converts the name with BitConvert and
 * hands off to the int version. Lookups, removals and level changes go through the null-safe
 * ContainsKey. Upgrade raises PLAYER_TRAIT_LEVEL_UP with the new level, and Downgrade removes a
 * trait once its level drops below 1. The preset methods act only on Presets[CurrentPreset] and
 * return 0, an empty array or false when CurrentPreset is not below Presets.Length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class GameDataTrait
    {
        /// <summary>
        /// Add and Clear use this dictionary directly, so it must be set before they run;
        /// CreateDefault sets it to an empty dictionary.
        /// </summary>
        public Dictionary<int, XCharacterTrait> Traits;     // Key: TID, Value: XCharacterTrait

        /// <summary>
        /// CreateDefault creates five presets, and every preset method indexes this array with
        /// CurrentPreset.
        /// </summary>
        public XCharacterTraitPreset[] Presets;

        /// <summary>
        /// SetCurrentPreset stores any value, and the preset methods ignore a value that is not
        /// below Presets.Length.
        /// </summary>
        public int CurrentPreset;

        public int Point;               // 특성 포인트


        /// <summary>
        /// Returns null rather than an empty array when there are no traits, so callers must check
        /// for null.
        /// </summary>
        public int[] Keys
        {
            get
            {
                if ((Traits != null) && (Traits.Count > 0))
                {
                    return Traits.Keys.ToArray();
                }
                return null;
            }
        }

        public int Count => Traits.Count;

        public GameDataTrait()
        {
        }

        /// <summary>
        /// Turns a TID back into its TraitNames value so that error logs show the trait's name
        /// instead of a number.
        /// </summary>
        string ConvertTraitNameLog(int tid)
        {
            TraitNames traitName = BitConvert.IntToEnum32<TraitNames>(tid);
            return LogString.ToLogString(traitName);
        }


        /// <summary>
        /// New traits start at level 0, so the first Upgrade takes them to 1. Dictionary.Add throws
        /// on a TID that is already present, so callers should check ContainsKey first.
        /// </summary>
        public void Add(int characterTID, int traitTID)
        {
            XCharacterTrait traitInfo = new XCharacterTrait();
            traitInfo.TID = traitTID;
            traitInfo.CharacterTID = characterTID;
            traitInfo.Level = 0;
            Traits.Add(traitTID, traitInfo);
        }

        public void Add(int characterTID, TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            Add(characterTID, traitTID);
        }

        /// <summary>
        /// A TID that is not held is logged as an error and otherwise ignored.
        /// </summary>
        public void Remove(int traitTID)
        {
            if (ContainsKey(traitTID))
            {
                Traits.Remove(traitTID);
            }
            else
            {
                Log.Error("Failed to 'remove' character trait. {0} is not containsKey.", ConvertTraitNameLog(traitTID));
            }
        }

        public void Remove(TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            Remove(traitTID);
        }

        public void Clear()
        {
            Traits.Clear();
        }

        /// <summary>
        /// Treats a null or empty dictionary as holding nothing, so Find, Remove, Upgrade and
        /// Downgrade never index a missing key.
        /// </summary>
        public bool ContainsKey(int tid)
        {
            if ((Traits == null) || (Traits.Count == 0))
            {
                return false;
            }
            return Traits.ContainsKey(tid);
        }

        public bool ContainsKey(TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            return ContainsKey(traitTID);
        }

        /// <summary>
        /// Returns the stored object itself, so edits to it change the saved data; returns null
        /// when the trait is not held.
        /// </summary>
        public XCharacterTrait Find(int tid)
        {
            if (ContainsKey(tid))
            {
                return Traits[tid];
            }
            return null;
        }

        public XCharacterTrait Find(TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            return Find(traitTID);
        }

        /// <summary>
        /// Raises the level by one and broadcasts the TID with the new level. For example, a
        /// freshly added trait goes from 0 to 1 and the event carries 1.
        /// </summary>
        public void Upgrade(int traitTID)
        {
            if (ContainsKey(traitTID))
            {
                Traits[traitTID].Level++;

                GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_TRAIT_LEVEL_UP, traitTID, Traits[traitTID].Level);
            }
            else
            {
                Log.Error("Failed to 'Upgrade' character trait. {0} is contains key already.", ConvertTraitNameLog(traitTID));
            }
        }

        public void Upgrade(TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            Upgrade(traitTID);
        }

        /// <summary>
        /// Sends no event. A level that falls below 1 removes the trait: level 1 becomes 0 and is
        /// removed, while level 3 becomes 2 and stays.
        /// </summary>
        public void Downgrade(int tid)
        {
            if (ContainsKey(tid))
            {
                Traits[tid].Level--;

                if (Traits[tid].Level < 1)
                {
                    Remove(tid);
                }
            }
            else
            {
                Log.Error("Failed to 'downgrade' character trait. {0} is not contains key.", ConvertTraitNameLog(tid));
            }
        }

        public void Downgrade(TraitNames traitName)
        {
            var traitTID = BitConvert.Enum32ToInt<TraitNames>(traitName);
            Downgrade(traitTID);
        }


        /// <summary>
        /// 특성의 '조건' 특성중 하나라도 보유시 True, 없으면 None가 있거나 0이면 True
        /// </summary>
        public bool CheckConditionTrait(int traitTID)
        {
            // Reads the trait's Conditions from the JSON table; an empty list means the trait has
            // no prerequisite.
            CharacterTraitData traitData = JsonDataManager.FindTraitDataClone(traitTID);

            if (traitData.Conditions.Length == 0)
            {
                return true;
            }

            // Any None entry passes at once, even when earlier conditions were not held; otherwise
            // one held condition is enough. With conditions [A, B] and only B held the result is
            // true, and with neither held it is false.
            for (int i = 0; i < traitData.Conditions.Length; i++)
            {
                if (traitData.Conditions[i] == TraitNames.None)
                {
                    return true;
                }

                if (ContainsKey(traitData.Conditions[i]) == true)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Adds without clamping, unlike PointDown.
        /// </summary>
        public void PointUp(int addPoint)
        {
            Point += addPoint;
        }

        public void PointUp()
        {
            Point++;
        }

        public void PointDown()
        {
            // Never goes below zero: a Point of 0 stays 0.
            Point = Mathf.Max(Point - 1, 0);
        }

        public void SetPoint(int point)
        {
            // Negative values are ignored and leave Point unchanged.
            if (point >= 0)
            {
                Point = point;
            }
        }

        public void SetCurrentPreset(int preset)
        {
            CurrentPreset = preset;
        }

        // 현재 프리셋의 특성

        public int GetTraitInPreset(int traitType, int step)
        {
            // traitType and step are 1-based and are passed on to XCharacterTraitPreset.GetTrait.
            if (Presets.Length > CurrentPreset)
            {
                return Presets[CurrentPreset].GetTrait(traitType, step);
            }
            return 0;
        }

        public int[] GetAllTraitInPreset()
        {
            // Gathers the non-zero slots of the current preset, type by type in order, so empty
            // slots holding 0 are left out.
            List<int> newTraits = new List<int>();
            if (Presets.Length > CurrentPreset)
            {
                XCharacterTraitPreset traitPreset = Presets[CurrentPreset];
                for (int i = 0; i < traitPreset.TraitsByType.Length; i++)
                {
                    newTraits.AddRange(traitPreset.TraitsByType[i].GetTraits());
                }

            }
            return newTraits.ToArray();
        }

        public void SetTraitInPreset(int traitType, int step, int traitTID)
        {
            if (Presets.Length > CurrentPreset)
            {
                int oldTraitTID = Presets[CurrentPreset].GetTrait(traitType, step);
                // Only a real change writes the slot and sends the event with the old and new
                // TIDs; writing the same TID again does nothing.
                if (oldTraitTID != traitTID)
                {
                    Presets[CurrentPreset].SetTrait(traitType, step, traitTID);
                    GlobalEvent<int, int>.Send(GlobalEventType.PLAYER_TRAIT_SET_IN_PRISET, oldTraitTID, traitTID);
                }
            }
        }

        /// <summary>
        /// Every type of the current preset is searched. Empty slots hold 0, so asking for 0
        /// returns true whenever any slot is empty.
        /// </summary>
        public bool ContainsTraitInPreset(int traitTID)
        {
            if (Presets.Length > CurrentPreset)
            {
                XCharacterTraitPreset traitPreset = Presets[CurrentPreset];
                for (int i = 0; i < traitPreset.TraitsByType.Length; i++)
                {
                    if (traitPreset.TraitsByType[i].Contains(traitTID) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public static GameDataTrait CreateDefault()
        {
            // Builds five presets with indices 0 and 1 unlocked and 2 to 4 locked; the player
            // starts with 1 trait point on preset 0.
            XCharacterTraitPreset[] defaultTraitsByType = new XCharacterTraitPreset[5];
            for (int i = 0; i < 5; i++)
            {
                XCharacterTraitPreset newPreset = new XCharacterTraitPreset();

                newPreset.IsLock = (i > 1);
                defaultTraitsByType[i] = newPreset;
            }

            return new GameDataTrait()
            {
                Traits = new Dictionary<int, XCharacterTrait>(),
                Presets = defaultTraitsByType,
                Point = 1,
            };
        }
    }
}
