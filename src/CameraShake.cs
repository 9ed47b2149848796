/*
 * Jitters the object for m_shakeTime seconds of unscaled time, using random offsets inside a
 * sphere of radius m_shakeAmount, then returns it to rest. If a CameraFollow sits on the same
 * object, the offset goes through its ShakeOffset so it does not fight the follow position.
 * Otherwise localPosition is moved directly around the saved rest position.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class CameraShake : XBehaviour
	{
		protected float m_elapsedTime = 0f;

		protected float m_shakeAmount = 0.3f;

		protected float m_shakeTime = 0.1f;

		protected Vector3 m_initialPosition;

		protected CameraFollow m_cameraFollow;

		protected Coroutine m_coroutine;

		protected WaitForSecondsRealtime m_wait;

		protected override void OnInit()
		{
			base.OnInit();

			// The wait length is the unscaled delta of the frame in which OnInit runs, and it
			// stays fixed after that.
			m_wait = new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			m_initialPosition = transform.localPosition;
			m_cameraFollow = GetComponent<CameraFollow>();
		}

		//--------------------------------------------------------------------------------------------------------------
		// Public

		public void Shake()
		{
			// The rest position is captured only when no shake is running, because mid-shake
			// localPosition already holds an offset. A new call restarts the timer.
			if (m_coroutine == null)
			{
				m_initialPosition = transform.localPosition;
			}
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}
			m_coroutine = StartCoroutine(ProcessShake());
		}

		private IEnumerator ProcessShake()
		{
			m_elapsedTime = 0f;
			while (m_shakeTime > m_elapsedTime)
			{
				if (m_cameraFollow == null)
				{
					transform.localPosition = (Random.insideUnitSphere * m_shakeAmount) + m_initialPosition;
				}
				else
				{
					m_cameraFollow.ShakeOffset = Random.insideUnitSphere * m_shakeAmount;
				}
				yield return m_wait;
				m_elapsedTime += Time.unscaledDeltaTime;
			}
			m_elapsedTime = 0f;
			if (m_cameraFollow == null)
			{
				transform.localPosition = m_initialPosition;
			}
			else
			{
				m_cameraFollow.ShakeOffset = Vector3.zero;
			}

			m_coroutine = null;
		}
	}
}
