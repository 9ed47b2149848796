/*
 * Manages a pooled visual effect from spawn to despawn. OnSpawn starts the spawn animation,
 * applies the render offset, optionally pushes the rigidbody, arms a Duration timer, starts target
 * detection and registers with VFXManager. When the timer runs out, or ForceDespawn is called,
 * Despawn returns the object to the pool unless the animator takes over the exit. OnDespawn stops
 * the timer and detection, fires the despawn listeners and then clears them, so listeners last
 * only for the current spawn.
 */
using System.Collections;
using Lean.Pool;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	[System.Serializable]
	public class DespawnEvent : UnityEvent { }

	public class AutoDespawn : XBehaviour, IPoolable
	{
		public VFXAnimator Animator;
		public VFXRenderer Renderer;

		public DespawnEvent CallbackDespawn;

		public FollowObject FollowObject = null;
		public TargetRotator TargetRotator;
		public ParticleEffects2D ParticleEffects2D;

		public float Duration;

		public bool UseParent;
		public bool UseGroundSpawn;

		public bool UseLimitCount;
		public int LimitCount;
		public bool UseDespawnFirstOnLimitCount;

		public bool UseRandomForce;
		public Rigidbody2D MyRigidbody;
		public Vector3 Velocity;
		public bool UseRotate;

		protected Coroutine m_coroutine;
		protected bool IsSpawned;

		public void ClearCallbackDespawn()
		{
			CallbackDespawn.RemoveAllListeners();
		}

		public void RegisterCallbackDespawn(UnityAction OnDespawn)
		{
			CallbackDespawn.AddListener(OnDespawn);
		}

		public void UnregisterCallbackDespawn(UnityAction OnDespawn)
		{
			CallbackDespawn.RemoveListener(OnDespawn);
		}

		/// <summary>
		/// With UseParent the effect is attached to the parent at its origin and its x scale is
		/// made positive. Otherwise it stays unparented and follows the parent through
		/// FollowObject, which reports facing changes back through SetDirection.
		/// </summary>
		public void SetParent(Transform parent)
		{
			if (UseParent)
			{
				transform.SetParent(parent);
				transform.localPosition = Vector3.zero;
				transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
			}
			else
			{
				if (FollowObject != null)
				{
					FollowObject.SetFollowing(parent, SetDirection);
				}
			}
		}

		public void SetSpriteRenderer(SpriteRenderer spriteRenderer)
		{
			if (ParticleEffects2D != null)
			{
				ParticleEffects2D.SetSpriteRenderer(spriteRenderer);
			}
		}

		public void SetDirection(bool facingRight)
		{
			if (ParticleEffects2D != null)
			{
				ParticleEffects2D.SetDirection(facingRight);
			}
			if (Renderer != null)
			{
				Renderer.SetFlip(facingRight);
			}
		}

		/// <summary>
		/// Parented effects take their facing from the parent's transform, so only free effects
		/// copy the parent's scale with the facing applied.
		/// </summary>
		public void SetFacingRight(Transform parent, bool facingRight)
		{
			if (UseParent)
			{
				return;
			}

			transform.localScale = VectorEx.ApplyFacingRight(parent.localScale, facingRight);
		}

		public void SetLevel(int value)
		{
			if (Animator != null)
			{
				Animator.SetLevel(value);
			}
		}

		public void SetEnhance(int value)
		{
			if (Animator != null)
			{
				Animator.SetEnhance(value);
			}
		}

		public void Rotate(Vector3 vectorToTarget)
		{
			// Facing right is read from the sign of this object's x scale.
			AngleEx.RotateImmediateToTarget(transform, vectorToTarget, 0f < transform.localScale.x);
		}

		public void RefreshGround()
		{
			if (UseGroundSpawn)
			{
				// Casts 100 units straight down against the fixed layer mask and moves the effect
				// to the hit point; a miss leaves the position unchanged.
				RaycastHit2D hit = Physics2D.Raycast(position, Vector2.down, 100f, 256);

				if (hit.collider != null)
				{
					position = hit.point;
				}
			}
		}

		public void ForceDespawn()
		{
			// The timer is stopped first so a pending ProcessDespawn cannot run Despawn a second
			// time later.
			StopDespawn();
			Despawn();
		}

		private void Despawn()
		{
			// Returns early if the object was never spawned, has already been despawned, or is
			// inactive.
			if (!IsSpawned)
			{
				return;
			}

			if (!gameObject.activeSelf)
			{
				return;
			}

			if (Animator != null)
			{
				// When the despawn animation reports true, the object stays spawned and
				// registered, and this method returns without despawning it.
				if (Animator.AnimationDespawn())
				{
					return;
				}
			}

			VFXManager.Unregister(this);
			ResourceManager.Despawn(gameObject, Time.deltaTime);
			IsSpawned = false;
		}

		public void OnSpawn()
		{
			// 시작 애니메이션을 사용한다면 시작 
			if (Animator != null)
			{
				Animator.AnimationSpawn();
			}

			if (Renderer != null)
			{
				Renderer.ApplyOffset();
			}

			AddRandomForce();
			// Stopping before starting clears any timer left over from an earlier spawn of this
			// pooled instance.
			StopDespawn();
			StartDespawnWithDuration();

			if (TargetRotator != null)
			{
				TargetRotator.StartDetect();
			}

			VFXManager.Register(this);
			IsSpawned = true;
		}

		public void OnDespawn()
		{
			StopDespawn();

			if (TargetRotator != null)
			{
				TargetRotator.StopDetect();
				TargetRotator.ResetTarget();
			}

			if (CallbackDespawn != null)
			{
				CallbackDespawn.Invoke();
			}
			// Clearing after the invoke makes each registration fire at most once.
			ClearCallbackDespawn();
		}

		private void AddRandomForce()
		{
			if (UseRandomForce)
			{
				if (MyRigidbody != null)
				{
					// Zeroing the velocity first stops speed left over from an earlier use from
					// adding to the new push. Example: Velocity (3, 5) gives a force with x
					// anywhere in -3..3 and y exactly 5.
					MyRigidbody.velocity = Vector3.zero;
					MyRigidbody.AddForce(new Vector3(Random.Range(-Velocity.x, Velocity.x), Velocity.y));
				}
			}
		}

		public void StartDespawnWithDuration()
		{
			// A Duration of zero means no timed despawn; the effect then stays until ForceDespawn
			// or RestartDespawnWithDuration with a new Duration.
			if (!Mathf.Approximately(Duration, 0f))
			{
				m_coroutine = StartCoroutine(ProcessDespawn(Duration));
			}
		}

		public void StopDespawn()
		{
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}
		}

		public void RestartDespawnWithDuration()
		{
			StopDespawn();
			StartDespawnWithDuration();
		}

		private IEnumerator ProcessDespawn(float duration)
		{
			yield return new WaitForSeconds(duration);
			// The handle is cleared before Despawn so a later StopDespawn does not try to stop a
			// coroutine that has finished.
			m_coroutine = null;
			Despawn();
		}
	}
}
