/*
 * Wraps a serialized Animator so callers can play states and set parameters, with each call
 * skipped when no Animator is assigned. The float and trigger setters return the bool from the
 * Animator extension methods, while the bool setter discards it. Animator state-machine enter and
 * exit notifications arrive through the virtual IAnimatorStateMachine handlers, so subclasses can
 * override them. These handlers forward to listeners registered through the Register and
 * Unregister methods.
 */
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// UnityEvent carrying an AnimatorStateInfo, used as the list of exit listeners.
	/// </summary>
	public class OnExitAnimationState : UnityEngine.Events.UnityEvent<AnimatorStateInfo> { }

	/// <summary>
	/// 만약 SpriteRenderer가 여러개일경우 XAnimator를 사용하지 말고 XSpriteAnimator를 사용
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class XAnimator : XBehaviour, IAnimatorStateMachine
	{
		#region XBehaviour

		[SerializeField]
		protected Animator m_animator;

		/// <summary>
		/// Created at field initialization, so listeners can be registered before any Unity
		/// lifecycle callback runs.
		/// </summary>
		private OnEnterAnimationState OnEnterCallback = new OnEnterAnimationState();

		private OnExitAnimationState OnExitCallback = new OnExitAnimationState();

		#endregion

		#region Play

		public void Play(string stateName)
		{
			if (m_animator != null)
			{
				m_animator.Play(stateName);
			}
		}

		public bool UpdateAnimatorFloat(string parameterName, float value)
		{
			if (m_animator != null)
			{
				return m_animator.UpdateAnimatorFloatIfExists(parameterName, value);
			}

			return false;
		}

		public void UpdateAnimatorBool(string parameterName, bool value)
		{
			if (m_animator != null)
			{
				m_animator.UpdateAnimatorBoolIfExists(parameterName, value);
			}
		}

		public bool UpdateAnimatorTrigger(string triggerName)
		{
			if (m_animator != null)
			{
				return m_animator.UpdateAnimatorTriggerIfExists(triggerName);
			}

			return false;
		}

		#endregion

		#region Callback

		public void RegisterEnterCallback(UnityEngine.Events.UnityAction<AnimatorStateInfo> callback)
		{
			OnEnterCallback.AddListener(callback);
		}

		public void UnregisterEnterCallback(UnityEngine.Events.UnityAction<AnimatorStateInfo> callback)
		{
			OnEnterCallback.RemoveListener(callback);
		}

		public void RegisterExitCallback(UnityEngine.Events.UnityAction<AnimatorStateInfo> callback)
		{
			OnExitCallback.AddListener(callback);
		}

		public void UnregisterExitCallback(UnityEngine.Events.UnityAction<AnimatorStateInfo> callback)
		{
			OnExitCallback.RemoveListener(callback);
		}

		/// <summary>
		/// AnimatorStateMachine 스테이트 진입시 호출
		/// </summary>
		///
		/// <param name="animator"> 스테이트 Animator 컴포넌트 </param>
		/// <param name="stateInfo"> 스테이트 정보 </param>
		/// <param name="layerIndex"> 레이어 인덱스 </param>
		public virtual void OnAnimatorStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (OnEnterCallback != null)
			{
				OnEnterCallback.Invoke(stateInfo);
			}
		}

		/// <summary>
		/// Listeners receive only the state info, not the animator or the layer index.
		/// </summary>
		public virtual void OnAnimatorStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (OnExitCallback != null)
			{
				OnExitCallback.Invoke(stateInfo);
			}
		}

		#endregion
	}
}
