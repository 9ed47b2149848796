/*
 * Base pooled pickup for drops. On spawn it enables its trigger, scatters with a physics push, and
 * after MoveDelayTime stops the physics and homes toward the player through AccelerateMovement,
 * which calls Apply on arrival. m_isAquirable is the shared gate that subclasses check in Apply
 * and Collect. HandleMove lets a subclass react once homing starts.
 */
using System.Collections;
using Lean.Pool;
using UnityEngine;

namespace ObmeRix
{
	public class DropObject : XBehaviour, IPoolable, IDrop
	{
		[SerializeField] protected AccelerateMovement m_accelerateMovement;
		[SerializeField] protected DropObjectTrigger m_trigger;
		[SerializeField] protected ForceRigidbodyController m_rigidbodyController;
		[SerializeField] protected XSpriteRenderer m_renderer;
		[SerializeField] protected DropObjectTypes m_type;
		[SerializeField] protected string m_applySFX;

		public int Value;
		[SerializeField] protected bool m_isAquirable = true;
		public float MoveDelayTime = 1f;

		protected override void OnInit()
		{
			base.OnInit();

			if (m_accelerateMovement == null)
			{
				m_accelerateMovement = GetComponent<AccelerateMovement>();
			}
			// Every drop is moved to the drop-object layer, whatever layer its prefab uses.
			gameObject.layer = GameLayer.DropObject;
		}

		public virtual void OnSpawn()
		{
			if (m_trigger != null)
			{
				m_trigger.TriggerCollider.enabled = true;
			}
			// Objects that home toward the player start unacquirable; objects without movement can
			// be picked up at once.
			m_isAquirable = m_accelerateMovement == null;
			AddForce();
			StartMove();
		}

		public virtual void OnDespawn()
		{
			if (m_trigger != null)
			{
				// The trigger is disabled so a pooled, inactive pickup cannot be entered again.
				m_trigger.TriggerCollider.enabled = false;
			}
		}

		protected void Despawn()
		{
			ResourceManager.Despawn(gameObject);
		}

		public virtual void Apply()
		{
			OnApply();
		}

		protected virtual void OnApply()
		{
			// Plays the clip named by m_applySFX at the pickup's position; subclasses call
			// base.Apply only after passing their own checks.
			Audio.AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(m_applySFX), position);
		}

		public virtual void Collect()
		{
		}

		public void StartMove()
		{
			if (m_accelerateMovement != null)
			{
				StartCoroutine(Move());
			}
		}

		private IEnumerator Move()
		{
			// A MoveDelayTime of about zero skips the wait, and homing starts in the first frame
			// of the coroutine.
			if (!Mathf.Approximately(MoveDelayTime, 0f))
			{
				yield return new WaitForSeconds(MoveDelayTime);
			}

			DeactiveRigidbody();

			// With no player character, the rigidbody is already off and the pickup stays where it
			// is.
			if (CharacterManager.playerCharacter != null)
			{
				m_accelerateMovement.SetTarget(CharacterManager.playerCharacter.transform);
				m_accelerateMovement.StartPlay(Apply);

				HandleMove();
			}
		}

		protected virtual void HandleMove()
		{
		}

		private void DeactiveRigidbody()
		{
			if (m_rigidbodyController != null)
			{
				m_rigidbodyController.Deactivate();
			}
		}

		private void AddForce()
		{
			if (m_rigidbodyController != null)
			{
				m_rigidbodyController.AddForce();
			}
		}

		public virtual void SetValue(int value)
		{
			Value = value;
		}
	}
}
