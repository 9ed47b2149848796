/*
 * Registry of Vitals reached through the static Instance, which each OnInit overwrites. Add and
 * Remove refuse nulls and duplicates, and Refresh later purges entries whose objects were
 * destroyed. The lookups scan the list linearly for a hit collider, a layer mask, a box or a
 * radius. SuicideAllMonster and GetMonsterVitalCount treat elite and ordinary monster vitals as
 * one group and skip players, drones, bosses and vitals without an owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    public class VitalManager : XBehaviour
    {
        public static VitalManager Instance;

        public List<Vital> m_vitals = new List<Vital>();

        protected override void OnInit()
        {
            base.OnInit();

            Instance = this;
        }

        /// <summary>
        /// A null logs an error, and a vital already present is ignored without a message.
        /// </summary>
        public void Add(Vital vital)
        {
            if (vital == null)
            {
                Log.Error("VitalManager:Add() vital is null.");
                return;
            }

            if (m_vitals.Contains(vital))
            {
                return;
            }

            m_vitals.Add(vital);
        }

        /// <summary>
        /// A null logs an error, and a vital not present is ignored.
        /// </summary>
        public void Remove(Vital vital)
        {
            if (vital == null)
            {
                Log.Error("VitalManager:Remove() vital is null.");
                return;
            }

            if (!m_vitals.Contains(vital))
            {
                return;
            }

            m_vitals.Remove(vital);
        }

        public void Clear()
        {
            Log.Process("CharacterManager::Clear() CharacterCount:{0}", m_vitals.Count);
            m_vitals.Clear();
        }

        /// <summary>
        /// The first registered vital whose collider matches and that can take damage now is
        /// returned. A match that refuses damage is skipped and the search goes on. Vitals without
        /// a collider log an error from CompareCollider as they are passed.
        /// </summary>
        public Vital Find(Collider2D collider)
        {
            if (m_vitals == null)
            {
                return null;
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (!m_vitals[i].CompareCollider(collider))
                {
                    continue;
                }

                if (m_vitals[i].TryDamage())
                {
                    return m_vitals[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the single-argument overload, this checks damageability first, then the collider,
        /// then the layer mask.
        /// </summary>
        public Vital Find(Collider2D collider, LayerMask layerMask)
        {
            if (m_vitals == null)
            {
                return null;
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (!m_vitals[i].TryDamage())
                {
                    continue;
                }

                if (!m_vitals[i].CompareCollider(collider))
                {
                    continue;
                }

                if (!GameLayer.Mask.IsInMask(m_vitals[i].gameObject.layer, layerMask))
                {
                    continue;
                }

                return m_vitals[i];
            }

            return null;
        }

        /// <summary>
        /// There is no damageability check here. A dead or immune vital sits on layer 0 and still
        /// passes the filter if the mask includes layer 0. The result is an empty array when
        /// nothing matches, never null.
        /// </summary>
        public Vital[] FindInArea(Vector3 position, Vector2 boxSize, LayerMask layerMask)
        {
            List<Vital> results = new List<Vital>();

            if (m_vitals == null)
            {
                return results.ToArray();
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (!GameLayer.Mask.IsInMask(m_vitals[i].gameObject.layer, layerMask))
                {
                    continue;
                }

                if (!m_vitals[i].CheckColliderInArea(position, boxSize))
                {
                    continue;
                }

                results.Add(m_vitals[i]);
            }

            return results.ToArray();
        }

        /// <summary>
        /// The radius test is strict and uses each vital's position.
        /// </summary>
        public Vital[] FindInArea(Vector3 position, float radius, LayerMask layerMask)
        {
            List<Vital> results = new List<Vital>();

            if (m_vitals == null)
            {
                return results.ToArray();
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (!GameLayer.Mask.IsInMask(m_vitals[i].gameObject.layer, layerMask))
                {
                    continue;
                }

                if (!m_vitals[i].CheckColliderInArea(position, radius))
                {
                    continue;
                }

                results.Add(m_vitals[i]);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Destroyed Unity objects compare equal to null. RemoveAt shifts the next entry into index
        /// i, which the loop then skips, so passes repeat until one removes nothing. Example:
        /// [null, null, A] takes three passes, ending with [A].
        /// </summary>
        public void Refresh()
        {
            bool contine = true;
            while (contine)
            {
                contine = false;

                for (int i = 0; i < m_vitals.Count; i++)
                {
                    if (m_vitals[i] == null)
                    {
                        m_vitals.RemoveAt(i);
                        contine = true;
                    }
                }
            }
        }

        /// <summary>
        /// Example: a list of a player, an elite, a monster and a boss triggers two suicides.
        /// </summary>
        public void SuicideAllMonster()
        {
            if (m_vitals == null)
            {
                return;
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (m_vitals[i].IsEliteVital)
                {
                    m_vitals[i].Suicide();
                    continue;
                }

                if (m_vitals[i].IsMonsterVital)
                {
                    m_vitals[i].Suicide();
                    continue;
                }
            }
        }

        /// <summary>
        /// This uses the same elite-or-monster grouping as SuicideAllMonster, so bosses and drones
        /// are not counted.
        /// </summary>
        public int GetMonsterVitalCount()
        {
            int count = 0;

            if (m_vitals == null)
            {
                return count;
            }

            for (int i = 0; i < m_vitals.Count; i++)
            {
                if (m_vitals[i] == null)
                {
                    continue;
                }

                if (m_vitals[i].IsEliteVital)
                {
                    ++count;
                    continue;
                }

                if (m_vitals[i].IsMonsterVital)
                {
                    ++count;
                    continue;
                }
            }

            return count;
        }
    }
}
