/*
 * A pooled follow-text that counts down in whole seconds, showing each remaining value, then
 * clears its text and returns itself to the pool. Despawning by any route stops a running
 * countdown through OnDespawn.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UICountdown
	/// </summary>
	public class UICountdown : UIFollowText, Lean.Pool.IPoolable
	{
		private Coroutine m_countdownCoroutine = null;

		public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
			StopCountdown();
		}

		public void Despawn()
		{
			ResourceManager.Despawn(gameObject, 0f);
		}

		public void StartCountdown(int countdown)
		{
			m_countdownCoroutine = StartCoroutine(ProcessCountdown(countdown));
		}

		public void StopCountdown()
		{
			if (m_countdownCoroutine != null)
			{
				StopCoroutine(m_countdownCoroutine);
				m_countdownCoroutine = null;
			}
		}

		private IEnumerator ProcessCountdown(int countdown)
		{
			int elapsedTime = 0;
			SetText(countdown.ToString());
			// A countdown of 3 shows 3, 2, 1, 0 one second apart. A countdown of zero or less
			// skips the loop and clears the text at once.
			while (countdown > elapsedTime)
			{
				yield return new WaitForSeconds(1f);

				elapsedTime += 1;
				SetText((countdown - elapsedTime).ToString());
			}

			SetText(null);

			// Cleared before despawning so that StopCountdown, called from OnDespawn, finds no
			// routine to stop.
			m_countdownCoroutine = null;
			Despawn();
		}
	}
}
