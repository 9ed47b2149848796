/*
 * Defines the serializable records behind trait data: a learned trait with its level, and a preset
 * made of four trait types with four slots each. Preset lookups take a 1-based type and a 1-based
 * step and shift both down by one. They return 0, or do nothing, when an index is past the end of
 * its array. A slot value of 0 marks an empty slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class XCharacterTrait
    {
        public int TID;
        public int CharacterTID;
        public int Level;
    }

    [System.Serializable]
    public class XCharacterTraitPreset // 특성 프리셋
    {
        public int CharacterTID;

        // 서열 별로 특성을 배치합니다.
        public XCharacterTraitType[] TraitsByType;

        public bool IsLock;

        /// <summary>
        /// Types are numbered 1 to 4 to match the 1-based lookups. CharacterTID still holds its
        /// default 0 at this point, so every type also starts with 0.
        /// </summary>
        public XCharacterTraitPreset()
        {
            TraitsByType = new XCharacterTraitType[4];

            for (int i = 0; i < TraitsByType.Length; i++)
            {
                TraitsByType[i] = new XCharacterTraitType();
                TraitsByType[i].CharacterTID = CharacterTID;
                TraitsByType[i].TraitType = i + 1;
            }
        }

        public int GetTrait(int traitType, int traitStep)
        {
            // Example: traitType 2 with step 3 reads TraitsByType[1].Traits[2], and traitType 5
            // returns 0.
            if (TraitsByType.Length > traitType - 1)
            {
                return TraitsByType[traitType - 1].GetTrait(traitStep);
            }
            return 0;
        }

        public void SetTrait(int traitType, int traitStep, int traitTID)
        {
            if (TraitsByType.Length > traitType - 1)
            {
                TraitsByType[traitType - 1].SetTrait(traitStep, traitTID);
            }
        }
    }

    [System.Serializable]
    public class XCharacterTraitType // 특성 종류
    {
        public int CharacterTID;
        public int TraitType;

        // 특성은 최대 4개만 설정 가능
        public int[] Traits;

        public XCharacterTraitType()
        {
            Traits = new int[4];
        }

        public int GetTrait(int step)
        {
            if (Traits.Length > step - 1)
            {
                return Traits[step - 1];
            }
            return 0;
        }

        /// <summary>
        /// Returns only the non-zero slots, in slot order, as a new array.
        /// </summary>
        public int[] GetTraits()
        {
            List<int> traits = new List<int>();
            for (int i = 0; i < Traits.Length; i++)
            {
                if (Traits[i] != 0)
                {
                    traits.Add(Traits[i]);
                }
            }
            return traits.ToArray();
        }

        public void SetTrait(int step, int tid)
        {
            if (Traits.Length > step - 1)
            {
                Traits[step - 1] = tid;
            }
        }

        public bool Contains(int tid)
        {
            for (int i = 0; i < Traits.Length; i++)
            {
                if (Traits[i] == tid)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
