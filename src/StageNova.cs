/*
 * Clears the field when activated. It spawns an optional effect, waits DelayTime plus that
 * effect's Duration, then calls SuicideAllMonster on VitalManager and DestroyAll on
 * ProjectileManager.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class StageNova : XBehaviour
    {
        public GameObject PrefabFX;
        public float DelayTime;

        private AutoDespawn m_spawnedFX = null;

        public void Activate()
        {
            SpawnVFX();

            float waitTime = CalculateWaitTime();
            // DelayTime 0.5 with a 1.5-second effect waits 2 seconds; a total of zero or less runs
            // Execute at once within the same call.
            if (waitTime > 0.0f)
            {
                StartCoroutine(ProcessWait(waitTime));
            }
            else
            {
                Execute();
            }
        }

        private void SpawnVFX()
        {
            if (PrefabFX != null)
            {
                m_spawnedFX = ResourceManager.SpawnVFX(PrefabFX, transform, false);
            }
        }

        private void DespawnVFX()
        {
            if (m_spawnedFX != null)
            {
                m_spawnedFX.ForceDespawn();
                m_spawnedFX = null;
            }
        }

        private float CalculateWaitTime()
        {
            float waitTime = DelayTime;

            if (m_spawnedFX != null)
            {
                // Without a spawned effect, only DelayTime counts.
                waitTime += m_spawnedFX.Duration;
            }

            return waitTime;
        }

        private IEnumerator ProcessWait(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Execute();
        }

        private void Execute()
        {
            // Each manager is skipped when its instance is missing.
            if (VitalManager.Instance != null)
            {
                VitalManager.Instance.SuicideAllMonster();
            }

            if (ProjectileManager.Instance != null)
            {
                ProjectileManager.Instance.DestroyAll();
            }
        }
    }
}
