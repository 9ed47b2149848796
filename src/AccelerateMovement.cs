/*
 * Moves this object in a straight, speeding-up line from where it starts toward a target
 * Transform. When it gets there, it snaps onto the target and reports completion through a
 * callback. StartPlay keeps at most one CoPlay coroutine running, and a target must already be
 * assigned, either in the inspector or through SetTarget.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class AccelerateMovement : MonoBehaviour
	{
		public float upwardAngle;
		public float velocity;
		public float accelaration = 0.1f;
		public float initialVelocity = 0.1f;
		public Transform target;
		public bool IsPlayOnStart;

		private Coroutine playCoroutine;

		private void Start()
		{
			if (IsPlayOnStart)
			{
				StartPlay(null);
			}
		}

		/// <summary>
		/// A null argument keeps the current target rather than clearing it.
		/// </summary>
		public void SetTarget(Transform target)
		{
			if (target != null)
			{
				this.target = target;
			}
		}

		public void StartPlay(Action onFinish)
		{
			// 한 번 더 눌리면 일단 현재 러틴은 중지 시킴
			if (playCoroutine != null)
			{
				StopCoroutine(playCoroutine);
				playCoroutine = null;
			}
			playCoroutine = StartCoroutine(CoPlay(onFinish));
		}

		/// <summary>
		/// Velocity is reset from initialVelocity on every play, so a restarted run begins slow
		/// again.
		/// </summary>
		protected IEnumerator CoPlay(Action onFinish)
		{
			velocity = initialVelocity;
			var myTransform = transform;

			Vector3 origin = myTransform.position;
			Vector3 dir = target.position - origin;
			Vector3 dirUnit = dir.normalized;

			float targetMag = dir.magnitude;
			float movedMag = (transform.position - origin).magnitude;

			// Distance is measured from the starting point, and the target's position is re-read
			// after each fixed step, so a moving target is followed; the loop ends once the object
			// is at least as far from the start as the target is. Example: with velocity 0.1,
			// accelaration 0.1 and a 0.02 s step, the first move covers 0.1 and velocity becomes
			// 0.102.
			while (movedMag < targetMag)
			{
				yield return new WaitForFixedUpdate();

				dir = target.position - origin;
				dirUnit = dir.normalized;
				targetMag = dir.magnitude;

				myTransform.position += dirUnit * velocity;
				velocity += accelaration * Time.deltaTime;

				movedMag = (transform.position - origin).magnitude;
			}
			// Snapping removes any overshoot left by the last step.
			myTransform.position = target.position;

			yield return new WaitForFixedUpdate();

			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
