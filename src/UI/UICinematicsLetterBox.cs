/*
 * Sets the heights of letterbox bars found among the child images, either at once or eased over
 * time by a coroutine. m_targetHeight holds the last height applied, and each tween starts from
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	/// <summary>
	/// UICinematicsLetterBox
	/// </summary>
	public class UICinematicsLetterBox : XBehaviour
	{
		public UCBaseImage[] LetterBoxs;

		private Coroutine m_coroutine = null;
		private float m_maxHeight;
		private float m_targetHeight;

		public float DefaultDuration = 0.5f;

		protected override void OnInit()
		{
			base.OnInit();

			// Collects every child image, replacing any array assigned in the inspector, and
			// flattens each one to zero height.
			LetterBoxs = transform.GetComponentsInChildren<UCBaseImage>();
			if (LetterBoxs != null)
			{
				for (int i = 0; i < LetterBoxs.Length; i++)
				{
					LetterBoxs[i].SetHeight(0);
				}
			}
		}

		/// <summary>
		/// 즉시 높이를 0으로 재설정
		/// </summary>
		public void ResetHeight()
		{
			m_targetHeight = 0;
			for (int i = 0; i < LetterBoxs.Length; i++)
			{
				LetterBoxs[i].SetHeight(m_targetHeight);
			}
		}

		/// <summary>
		/// 즉시 높이를 지정한 값으로 설정
		/// </summary>
		public void SetHeight(float height)
		{
			m_targetHeight = height;
			for (int i = 0; i < LetterBoxs.Length; i++)
			{
				LetterBoxs[i].SetHeight(m_targetHeight);
			}
		}

		/// <summary>
		/// 지정한 시간에 걸쳐 높이를 변경
		/// </summary>
		public void StartMove(float height, float duration)
		{
			// A zero duration would divide by zero in the tween, so it snaps instead. Starting a
			// tween overwrites the stored handle, so EndMove can stop only the most recent
			// routine.
			if (!Mathf.Approximately(0f, duration))
			{
				m_coroutine = StartCoroutine(TweenToRoutine(height, duration));
			}
			else
			{
				SetHeight(height);
			}
		}

		public void EndMove()
		{
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}
		}

		private IEnumerator TweenToRoutine(float targetHeight, float duration)
		{
			WaitForEndOfFrame wait = new WaitForEndOfFrame();

			float elapsedTime = 0f;
			float t = 0;
			float initialHeight = m_targetHeight;
			float height = m_targetHeight;

			while (elapsedTime <= duration)
			{
				elapsedTime += Time.deltaTime;

				// Example: with duration 0.5 and 0.2 s elapsed, t = 0.4, and OutQuad eases from
				// the starting height toward the target. The clamp holds t at 1 on the last pass,
				// when elapsed time passes the duration.
				t = Mathf.Clamp01(elapsedTime / duration);
				height = Easing.EasingByType(Easing.Type.OutQuad, initialHeight, targetHeight, t);
				SetHeight(height);
				yield return wait;
			}

			SetHeight(targetHeight);
			yield return wait;
		}
	}
}
