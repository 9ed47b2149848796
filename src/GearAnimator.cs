/*
 * Drives a gear's Animator and DOTween shakes. Spawn, destroy, success and failure set triggers,
 * and entering or leaving a sensor toggles the IsSensed bool. A purchase failure shakes the
 * position and a success shakes the scale; each keeps its tweener in a field until it completes,
 * so no new shake starts while one runs. Destroy kills both tweens and clears the fields. Leaving
 * the Success animator state calls OnSuccess, which has an empty body.
 */
using DG.Tweening;
using UnityEngine;

namespace ObmeRix
{
	public class GearAnimator : XBehaviour, IAnimatorStateMachine
	{
		[SerializeField]
		private Animator m_animator;

		private Tweener m_shakeFailureTweener;
		private Tweener m_shakeSuccessTweener;

		protected override void OnInit()
		{
			base.OnInit();

			// Falls back to an Animator on the same GameObject when none is assigned in the
			// inspector.
			if (m_animator == null)
			{
				m_animator = GetComponent<Animator>();
			}
		}

		public void UpdateAnimatorTrigger(string triggerName)
		{
			if (m_animator != null)
			{
				// Uses the IfExists variant, so a trigger missing from the controller does not
				// cause an error.
				m_animator.UpdateAnimatorTriggerIfExists(triggerName);
			}
		}

		public void AnimationSpawn()
		{
			UpdateAnimatorTrigger("Spawn");
		}

		public void Destroy()
		{
			UpdateAnimatorTrigger("Destroy");

			if (m_shakeFailureTweener != null)
			{
				// Kill(false) stops the tween without jumping to its end values; clearing the
				// fields lets later shakes start.
				m_shakeFailureTweener.Kill(false);
				m_shakeFailureTweener = null;
			}

			if (m_shakeSuccessTweener != null)
			{
				m_shakeSuccessTweener.Kill(false);
				m_shakeSuccessTweener = null;
			}
		}

		public void PurchaseFailure()
		{
			UpdateAnimatorTrigger("Failure");

			if (m_shakeFailureTweener == null)
			{
				float strength = 1f;
				const float randomness = 90f;
				float shakeDuration = 0.1f;

				int vibrato = 10;
				// The shake lasts 0.1 s with strength 1, 10 vibrations and 90 degrees of
				// randomness, fading out and without snapping to whole numbers.
				m_shakeFailureTweener = transform.DOShakePosition(shakeDuration, strength, vibrato, randomness, snapping: false, fadeOut: true);

				m_shakeFailureTweener.onComplete = delegate
				{
					// Clearing the field on completion lets the next failure start a new shake.
					m_shakeFailureTweener = null;
				};
			}
		}

		public void AnimationPurchaseSuccess()
		{
			UpdateAnimatorTrigger("Success");

			if (m_shakeSuccessTweener == null)
			{
				float strength = 1f;
				const float randomness = 90f;
				float shakeDuration = 0.1f;

				int vibrato = 10;
				// Same timing as the failure shake, applied to scale instead of position.
				m_shakeSuccessTweener = transform.DOShakeScale(shakeDuration, strength, vibrato, randomness, true);
				m_shakeSuccessTweener.onComplete = delegate
				{
					m_shakeSuccessTweener = null;
				};
			}
		}

		public void OnSuccess()
		{
		}

		public void OnEnterSensor()
		{
			if (m_animator != null)
			{
				m_animator.UpdateAnimatorBoolIfExists("IsSensed", true);
			}
		}

		public void OnExitSensor()
		{
			if (m_animator != null)
			{
				m_animator.UpdateAnimatorBoolIfExists("IsSensed", false);
			}
		}

		public virtual void OnAnimatorStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnAnimatorStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Runs when the Success state is left, not when it starts.
			if (stateInfo.IsName("Success"))
			{
				OnSuccess();
			}
		}
	}
}
