/*
 * Makes a map object destructible. On each stage start it despawns if its Vital's SID is already
 * recorded as used; otherwise it loads reward data, hooks damage and death callbacks into the
 * Vital and registers it with VitalManager. Death hides and freezes the object, spawns rewards and
 * destroy effects, records the SID and broadcasts the transform.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	public class BreakableObject : MapObject
	{
		public Vital MyVital;
		public DropObjectSpawner RewardSpawner;

		public AttackEntity DestroyAttack;
		public GameObject DestroyPrefab;

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		protected void OnStageStarted()
		{
			// A used SID means this object was already destroyed in the current progress, so it is
			// removed instead of being set up again.
			if (GameApp.data.progress.ContainsUsedObject(MyVital.SID))
			{
				Despawn();
				return;
			}

			if (RewardSpawner != null)
			{
				RewardSpawner.LoadDropObjectData();
			}

			if (MyVital != null)
			{
				// The callbacks are assigned with =, so any handlers set earlier on this Vital are
				// replaced.
				MyVital.damageEvent = delegate (DamageInfo info)
				{
					OnDamage(info);
				};
				MyVital.dieEvent = delegate (DamageInfo info)
				{
					OnDie(info);
				};

				VitalManager.Instance.Add(MyVital);
			}
		}

		public void OnDamage(DamageInfo damageInfo)
		{
			if (m_animator != null)
			{
				if (damageInfo.attacker != null)
				{
					m_animator.Hit(damageInfo.attacker.FacingRight);
				}
				else
				{
					m_animator.Hit();
				}
			}
		}

		/// <summary>
		/// The object becomes an inert remnant: renderer off, rigidbody static, collider disabled.
		/// </summary>
		public void OnDie(DamageInfo damageInfo)
		{
			if (m_renderer != null)
			{
				m_renderer.SetEnabled(false);
			}

			if (RewardSpawner != null)
			{
				RewardSpawner.Spawn();
			}

			if (m_rigidbody2D != null)
			{
				m_rigidbody2D.bodyType = RigidbodyType2D.Static;
			}

			if (m_boxCollider2D != null)
			{
				m_boxCollider2D.enabled = false;
			}

			if (DestroyAttack != null)
			{
				DestroyAttack.Activate();
			}

			if (DestroyPrefab != null)
			{
				ResourceManager.Instantiate(DestroyPrefab, transform.position, true);
			}

			VitalManager.Instance.Remove(MyVital);
			// Recording the SID is what makes OnStageStarted despawn this object on later stage
			// starts.
			GameApp.data.progress.AddUsedObject(MyVital.SID);

			// 파괴된 오브젝트의 트랜스폼을 전달한다.
			GlobalEvent<Transform>.Send(GlobalEventType.BREAKABLE_DESTROY, base.transform);
		}
	}
}
