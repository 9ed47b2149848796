/*
 * Turns this object toward the nearest character of the listed types within Radius. StartDetect
 * either runs one detection, when DetectIntervalTime is about zero, or starts a single coroutine
 * that repeats detection while the object is active. FixedUpdate rotates toward the stored target
 * each step. With no target, it snaps rotation back to identity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    public class TargetRotator : XBehaviour
    {
        public CharacterTypes[] TargetCharacterTypes;
        public float            Radius;         // 탐지 범위
        public float            RotateSpeed;    // 회전속도.
        public float            DetectIntervalTime;    // 탐지 간격 시간.

        private Character       m_targetCharacter;
        private Coroutine       m_detectCoroutine;
        private List<Character> m_characters = new List<Character>();

        private void FixedUpdate()
        {
            // A RotateSpeed of zero or less skips rotation entirely, leaving the current rotation
            // untouched, even without a target.
            if (0.0f < RotateSpeed)
            {
                Rorate();
            }
        }

        public void StartDetect()
        {
            if (Mathf.Approximately(DetectIntervalTime, 0.0f))
            {
                Detect();
            }
            else
            {
                // The stored handle prevents a second loop when StartDetect is called repeatedly.
                if (m_detectCoroutine == null)
                {
                    m_detectCoroutine = StartCoroutine(ProcessDetect());
                }
            }
        }

        public void StopDetect()
        {
            if (m_detectCoroutine != null)
            {
                StopCoroutine(m_detectCoroutine);
                m_detectCoroutine = null;
            }
        }

        public void ResetTarget()
        {
            m_targetCharacter = null;
        }

        private IEnumerator ProcessDetect()
        {
            // Created once, so changing DetectIntervalTime while the loop runs has no effect until
            // a new loop starts.
            WaitForSeconds wait = new WaitForSeconds(DetectIntervalTime);
            while (ActiveInHierarchy)
            {
                Detect();
                yield return wait;
            }
            // Clearing the handle on normal exit lets a later StartDetect start a fresh loop.
            m_detectCoroutine = null;
        }

        private void Detect()
        {
            // Replaces the list with the search result. After sorting by distance from this
            // object, index 0 is the nearest. A null or empty result clears the target.
            m_characters = CharacterManager.Instance.FindInArea(transform.position, Radius, TargetCharacterTypes);
            if (m_characters != null && 0 < m_characters.Count)
            {
                if (1 < m_characters.Count)
                {
                    m_characters.SortByDistance(position);
                }
                m_targetCharacter = m_characters[0];
            }
            else
            {
                m_targetCharacter = null;
            }
        }

        private void Rorate()
        {
            if (m_targetCharacter != null)
            {
                AngleEx.RotateForFixedUpdate(transform, m_targetCharacter.transform, RotateSpeed);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }

    }
}
