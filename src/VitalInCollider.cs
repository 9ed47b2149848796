/*
 * Keeps the Vitals currently inside a trigger collider, filtered by a layer mask and sorted
 * nearest-first from an origin transform, so PickFirst returns the closest one. Trigger enter and
 * exit add and remove entries and raise EnterEvent and ExitEvent. A monster-died global event,
 * registered in OnStart and removed in OnRelease, drops dead monsters without raising ExitEvent.
 * The order is recomputed only on these changes, not while targets move.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace ObmeRix
{
    [System.Serializable] public class VitalInColliderEnter : UnityEvent<Vital> { }
    [System.Serializable] public class VitalInColliderExit : UnityEvent<Vital> { }

    public class VitalInCollider : XBehaviour
    {
        /// <summary>
        /// On exit, this collider is tested against the vital's other colliders.
        /// </summary>
        [SerializeField] private Collider2D m_collider;
        [SerializeField] protected LayerMask m_targetLayer;
        [SerializeField] protected Transform m_origin;
        [SerializeField] private List<Vital> m_vitals = new List<Vital>();

        public VitalInColliderEnter EnterEvent = new VitalInColliderEnter();
        public VitalInColliderExit ExitEvent = new VitalInColliderExit();
        /// <summary>
        /// This scratch reference is shared by the trigger and death handlers.
        /// </summary>
        private Vital m_tempVital;

        protected override void OnStart()
        {
            base.OnStart();

            GlobalEvent<MonsterCharacter>.Register(GlobalEventType.MONSTER_CHARACTER_DIED, OnVitalDied);
        }

        protected override void OnRelease()
        {
            base.OnRelease();

            GlobalEvent<MonsterCharacter>.Unregister(GlobalEventType.MONSTER_CHARACTER_DIED, OnVitalDied);
        }

        #region - Sub Methods -
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!GameLayer.Mask.IsInMask(collision.gameObject.layer, m_targetLayer))
            {
                return;
            }
            m_tempVital = collision.GetComponent<Vital>();

            if (m_tempVital == null)
            {
                return;
            }

            // A vital with several colliders is listed and announced only once.
            if (m_vitals.Contains(m_tempVital))
            {
                return;
            }

            m_vitals.Add(m_tempVital);
            Sort();
            EnterEvent?.Invoke(m_tempVital);
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!GameLayer.Mask.IsInMask(collision.gameObject.layer, m_targetLayer))
            {
                return;
            }
            m_tempVital = collision.GetComponent<Vital>();

            if (m_tempVital == null)
            {
                return;
            }

            if (!m_vitals.Contains(m_tempVital))
            {
                return;
            }

            // A vital leaving through one collider stays listed while another of its enabled
            // colliders on the same object still touches m_collider.
            foreach (Collider2D other in m_tempVital.GetComponents<Collider2D>())
            {
                if (other != collision && other.enabled && m_collider != null && m_collider.IsTouching(other))
                {
                    return;
                }
            }

            m_vitals.Remove(m_tempVital);
            Sort();

            ExitEvent?.Invoke(m_tempVital);
        }

        private void Sort()
        {
            if (m_vitals == null)
            {
                return;
            }

            if (m_vitals.Count <= 0)
            {
                return;
            }

            // Null entries sort to the front. Without an origin, all entries compare equal and
            // List.Sort may reorder them. Example: with the origin at 0, A at distance 3 and B at
            // distance 1 sort as [B, A].
            m_vitals.Sort((a, b) =>
            {
                if (a == null)
                {
                    return b == null ? 0 : -1;
                }

                if (b == null)
                {
                    return 1;
                }

                if (m_origin == null)
                {
                    return 0;
                }

                // Priority1. 거리에 따른 정렬
                float distanceA = Vector2.Distance(a.transform.position, m_origin.position);
                float distanceB = Vector2.Distance(b.transform.position, m_origin.position);

                if (distanceA > distanceB)
                {
                    return 1;
                }
                else if (distanceA < distanceB)
                {
                    return -1;
                }

                return 0;
            });
        }

        /// <summary>
        /// Matching is by SID, and no ExitEvent is raised for the removed vital.
        /// </summary>
        private void OnVitalDied(MonsterCharacter _target)
        {
            m_tempVital = m_vitals.Find(c =>
            {
                return c.SID == _target.SID;
            });

            if (m_tempVital != null)
            {
                m_vitals.Remove(m_tempVital);
                Sort();
            }
        }
        #endregion // Sub Methods

        /// <summary>
        /// This is the nearest vital as of the last sort, or null when the list is empty.
        /// </summary>
        public Vital PickFirst()
        {
            if (m_vitals.Count > 0)
            {
                return m_vitals[0];
            }

            return null;
        }
    }
}
