/*
 * Forwards 2D trigger enter and exit events to UnityEvents. Only colliders whose tag matches
 * TargetTag and whose layer is in TargetLayerMask count. DropObject turns TriggerCollider on at
 * spawn and off at despawn, so these events fire only while the pickup is live.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	[System.Serializable]
	public class DropObjectTriggerEnterEvent : UnityEvent { }

	[System.Serializable]
	public class DropObjectTriggerExitEvent : UnityEvent { }

	/// <summary>
	/// 획득물 오브잭트 전용 트리거 처리
	/// </summary>
	public class DropObjectTrigger : XBehaviour
	{
		public GameTags TargetTag;
		public LayerMask TargetLayerMask;
		public Collider2D TriggerCollider;
		public DropObjectTriggerEnterEvent OnEnter;
		public DropObjectTriggerEnterEvent OnExit;

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// The tag check runs first; a collider failing either check raises no event.
			if (!GameTag.CompareTag(collision, TargetTag))
			{
				return;
			}

			if (GameLayer.Mask.IsInMask(collision.gameObject.layer, TargetLayerMask))
			{
				if (OnEnter != null)
				{
					OnEnter.Invoke();
				}
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			if (!GameTag.CompareTag(collision, TargetTag))
			{
				return;
			}

			if (GameLayer.Mask.IsInMask(collision.gameObject.layer, TargetLayerMask))
			{
				if (OnExit != null)
				{
					OnExit.Invoke();
				}
			}
		}
	}
}
