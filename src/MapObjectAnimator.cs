/*
 * Drives a map object's Animator by setting triggers, bools and floats, and passes animation state
 * changes and animation events back to the owning MapObject and to events assigned in the
 * inspector. Spawn, Destroy, Operate, Success and Failure go through the base UpdateAnimator
 * helpers. The other setters call AnimatiorExtension helpers and do nothing when m_animator is
 * null. On the way back, each state handler checks the state name, notifies Owner first and then
 * raises the matching event. Owner and every event may be null and are skipped if so.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	public class MapObjectAnimator : XAnimator
	{
		public MapObject Owner;

		public MapObjectAnimationEvent OnSpawnStateExitCallback;

		public MapObjectAnimationEvent OnDespawnStateExitCallback;

		public MapObjectAnimationEvent OnUnlockStateEnterCallback;

		public MapObjectAnimationEvent OnUnlockStateExitCallback;

		public MapObjectAnimationEvent OnOperateEventCallback;

		public MapObjectAnimationEvent OnOperateStateExitCallback;

		public MapObjectAnimationEvent OnRewardEventCallback;

		/// <summary>
		/// The handlers check the state name themselves, so any new state-specific reaction needs
		/// its own IsName check.
		/// </summary>
		protected override void OnInit()
		{
			base.OnInit();
			RegisterEnterCallback(OnUnlockEnter);
			RegisterExitCallback(OnSpawnExit);
			RegisterExitCallback(OnUnlockExit);
			RegisterExitCallback(OnOperateExit);
			RegisterExitCallback(OnDestroyExit);
		}

		public void Spawn()
		{
			UpdateAnimatorTrigger("Spawn");
		}

		/// <summary>
		/// Returns whatever the base UpdateAnimatorTrigger reports for the Destroy trigger.
		/// </summary>
		public bool Destroy()
		{
			return UpdateAnimatorTrigger("Destroy");
		}

		/// <summary>
		/// IsOperated is cleared before the trigger fires, so the Operate transition starts with
		/// the bool false until Operated sets it true.
		/// </summary>
		public void Operate()
		{
			UpdateAnimatorBool("IsOperated", false);
			UpdateAnimatorTrigger("Operate");
		}

		public void Operated()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsOperated", true);
			}
		}

		public void Hit()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorTriggerIfExists(m_animator, "Hit");
			}
		}

		public void Hit(bool facingRight)
		{
			if (m_animator != null)
			{
				// DirectionalX is set before Hit fires: facing right gives 1, facing left gives
				// -1.
				AnimatiorExtension.UpdateAnimatorFloatIfExists(m_animator, "DirectionalX", (!facingRight) ? (-1) : 1);
				AnimatiorExtension.UpdateAnimatorTriggerIfExists(m_animator, "Hit");
			}
		}

		/// <summary>
		/// Clears IsOperated as well, which undoes what Operated set.
		/// </summary>
		public void Rollback()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsOperated", false);
				AnimatiorExtension.UpdateAnimatorTriggerIfExists(m_animator, "Rollback");
			}
		}

		/// <summary>
		/// Sets both the float Locked (1) and the bool IsLocked, so either kind of condition in the
		/// controller can read it. Unlock mirrors this with 0 and false.
		/// </summary>
		public void Lock()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorFloatIfExists(m_animator, "Locked", 1f);
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsLocked", true);
			}
		}

		public void Unlock()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorFloatIfExists(m_animator, "Locked", 0f);
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsLocked", false);
			}
		}

		public void Success()
		{
			UpdateAnimatorTrigger("Success");
		}

		public void Failure()
		{
			UpdateAnimatorTrigger("Failure");
		}

		public void OnEnterSensor()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsSensed", true);
			}
		}

		public void OnExitSensor()
		{
			if (m_animator != null)
			{
				AnimatiorExtension.UpdateAnimatorBoolIfExists(m_animator, "IsSensed", false);
			}
		}

		/// <summary>
		/// The owner reacts before any listeners in the inspector. AnimationRewardEvent keeps the
		/// same order.
		/// </summary>
		public void AnimationOperateEvent()
		{
			if (Owner != null)
			{
				Owner.OnAnimationOperateEvent();
			}
			if (OnOperateEventCallback != null)
			{
				OnOperateEventCallback.Invoke();
			}
		}

		public void AnimationRewardEvent()
		{
			if (Owner != null)
			{
				Owner.OnAnimationRewardEvent();
			}
			if (OnRewardEventCallback != null)
			{
				OnRewardEventCallback.Invoke();
			}
		}

		protected void OnSpawnExit(AnimatorStateInfo stateInfo)
		{
			if (stateInfo.IsName("Spawn"))
			{
				if (Owner != null)
				{
					Owner.OnAnimatorSpawnStateExit();
				}
				if (OnSpawnStateExitCallback != null)
				{
					OnSpawnStateExitCallback.Invoke();
				}
			}
		}

		protected void OnOperateExit(AnimatorStateInfo stateInfo)
		{
			if (stateInfo.IsName("Operate"))
			{
				if (Owner != null)
				{
					Owner.OnAnimatorOperateStateExit();
				}
				if (OnOperateStateExitCallback != null)
				{
					OnOperateStateExitCallback.Invoke();
				}
			}
		}

		/// <summary>
		/// When the Destroy state exits, the owner is despawned first and then the despawn event is
		/// raised.
		/// </summary>
		protected void OnDestroyExit(AnimatorStateInfo stateInfo)
		{
			if (stateInfo.IsName("Destroy"))
			{
				if (Owner != null)
				{
					Owner.Despawn();
				}
				if (OnDespawnStateExitCallback != null)
				{
					OnDespawnStateExitCallback.Invoke();
				}
			}
		}

		/// <summary>
		/// Unlike the exit handler, entering Unlock only raises the event and does not notify
		/// Owner.
		/// </summary>
		protected void OnUnlockEnter(AnimatorStateInfo stateInfo)
		{
			if (stateInfo.IsName("Unlock") && OnUnlockStateEnterCallback != null)
			{
				OnUnlockStateEnterCallback.Invoke();
			}
		}

		protected void OnUnlockExit(AnimatorStateInfo stateInfo)
		{
			if (stateInfo.IsName("Unlock"))
			{
				if (Owner != null)
				{
					Owner.OnAnimatorUnlockStateExit();
				}
				if (OnUnlockStateExitCallback != null)
				{
					OnUnlockStateExitCallback.Invoke();
				}
			}
		}
	}
}
