/*
 * Tracks one stat change that a buff makes to a character: the stat name, its value, and the
 * single modifier it currently has on the owner's stat system. Setup looks up the stat data; after
 * that, AddStat, Replace and RemoveStat each do nothing when that lookup failed.
 */
using UnityEngine;

namespace ObmeRix
{
    [System.Serializable]
    public class BuffStat
    {
        public StatNames StatName;

        public int Level;

        public float Value;

        protected Data.StatData					m_statData;
        /// <summary>
        /// The modifier now on the owner. Replace and RemoveStat need this exact instance to find
        /// it.
        /// </summary>
        protected StatModifier					m_modifier;

        //=============================================================================
        // Method.
        //=============================================================================

        public void Setup(StatNames statName, float value)
        {
            StatName = statName;
            Value = value;

            m_statData = Data.JsonDataManager.FindStatDataClone(StatName);
        }

        public void Replace(Character owner, float value)
        {
            if (m_statData != null)
            {
                // The old modifier is swapped for a new one in a single stat-system call, and the
                // new one becomes the tracked modifier.
                StatModifier newModifier = new StatModifier(value, m_statData.StatMod);
                owner.statSystem.Replace(StatName, m_modifier, newModifier);

                Value = value;
                m_modifier = newModifier;
            }
        }

        public void AddStat(Character owner)
        {
            if (m_statData != null)
            {
                // Each call makes a new modifier and tracks only that one.
                m_modifier = new StatModifier(Value, m_statData.StatMod);
                owner.statSystem.Add(StatName, m_modifier);
            }
        }

        public void RemoveStat(Character owner)
        {
            if (m_statData != null && m_modifier != null)
            {
                owner.statSystem.Remove(StatName, m_modifier);

                // Clearing it makes a repeated RemoveStat do nothing.
                m_modifier = null;
            }
        }
    }
}
