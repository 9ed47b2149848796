/*
 * Describes one visual effect slot set up in the inspector: which prefabs to spawn, under what
 * grounded condition, where to place them and whether a live instance blocks a new one. SpawnVFXs
 * reads prefabIndex and offsetIndex, which the caller sets just before. It then instantiates and
 * positions the prefab, and with NoDuplicate tracks the instance in Spawned until its despawn
 * callback clears it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	[Serializable]
	public class ConditionVFX
	{
		public GameObject[] Prefabs;

		[SerializeField] protected ParticleEffects2D m_particle;

		/// <summary>
		/// Holds the most recent instance; without NoDuplicate nothing clears it, so each spawn
		/// overwrites it.
		/// </summary>
		public AutoDespawn Spawned;
		public int SpawnedIndex;

		public VFXConditions Condition;
		public bool UseCustomDespawn; // 도중에 사라지는 경우 존재(z_testSniper 참고)
		public bool NoDuplicate;
		public bool UseRepeat;
		public int RepeatCount;
		public float RepeatInterval;

		public bool UseRandom;
		public bool UseIndex;
		public bool UseFollow;
		public Transform FollowingTransform;

		public bool UseRandomOffset;
		public Vector2 OffsetMax;
		public Vector2 OffsetMin;

		public bool UseReservedOffset;
		public PositionGroup OffsetPositionGroup;

		protected int prefabIndex;
		protected int offsetIndex;

		public bool CheckCondition(bool isGrounded)
		{
			switch (Condition)
			{
				case VFXConditions.IsGround:
					return isGrounded;

				case VFXConditions.IsAir:
					return !isGrounded;
			}

			return true;
		}

		public bool CheckSpwned(int index)
		{
			if (NoDuplicate)
			{
				if (Spawned != null)
				{
					// If the same variant is already alive, its despawn timer restarts and no new
					// instance is made; a live instance of a different variant is force-despawned
					// and replaced.
					if (SpawnedIndex == index)
					{
						Spawned.StopDespawn();
						Spawned.StartDespawnWithDuration();
						return false;
					}
					else
					{
						ForceDespawnVFX();
					}
				}
			}

			return true;
		}

		public void SetPrefabIndex(int index)
		{
			if (UseRandom)
			{
				// Integer Range excludes the upper bound, so with 3 prefabs the index is 0, 1 or
				// 2.
				prefabIndex = UnityEngine.Random.Range(0, Prefabs.Length);
			}
			else
			{
				prefabIndex = index;
			}
		}

		public void SetOffsetIndex(int index)
		{
			offsetIndex = index;
		}

		public void SpawnVFXs(Transform parent, bool facingRight, bool isGround)
		{
			if (OffsetPositionGroup != null)
			{
				if (OffsetPositionGroup.UseShuffle)
				{
					OffsetPositionGroup.Shuffle();
				}
			}

			for (int i = 0; i < Prefabs.Length; i++)
			{
				if (Prefabs[i] == null)
				{
					continue;
				}

				// && binds before ||. A prefab spawns when it is the chosen index; with neither
				// UseIndex nor UseRandom set, every prefab spawns and Spawned ends up as the last
				// one.
				if (i == prefabIndex || !UseIndex && !UseRandom)
				{
					if (!CheckCondition(isGround))
					{
						continue;
					}

					if (!CheckSpwned(prefabIndex))
					{
						continue;
					}

					Spawned = ResourceManager.Instantiate<AutoDespawn>(Prefabs[i], parent, true);
					if (Spawned == null)
					{
						continue;
					}

					SpawnedIndex = prefabIndex;
					Vector3 offset = CalculateOffset();
					OnSpawnFX(parent, offset, facingRight);
				}
			}
		}

		private Vector3 CalculateOffset()
		{
			// A random offset takes precedence over reserved positions when both flags are set.
			if (UseRandomOffset)
			{
				float x = UnityEngine.Random.Range(OffsetMin.x, OffsetMax.x);
				float y = UnityEngine.Random.Range(OffsetMin.y, OffsetMax.y);
				return new Vector3(x, y);
			}
			else if (UseReservedOffset)
			{
				if (OffsetPositionGroup != null)
				{
					if (OffsetPositionGroup.UseShuffle)
					{
						return OffsetPositionGroup.PickPosition();
					}
					else
					{
						// Without shuffle, the repeat pass number picks the reserved position.
						return OffsetPositionGroup.FindPositionAt(offsetIndex);
					}
				}
				else
				{
					return Vector3.zero;
				}
			}
			else
			{
				return Vector3.zero;
			}
		}

		private void OnSpawnFX(Transform parent, Vector3 offset, bool facingRight)
		{
			if (UseFollow)
			{
				if (FollowingTransform != null)
				{
					Spawned.transform.SetParent(null);
					Spawned.position = FollowingTransform.position + offset;
					Spawned.SetDirection(facingRight);
					Spawned.SetFacingRight(parent, facingRight);
				}
			}
			else if (UseReservedOffset)
			{
				// Here the offset is used as a world position, not added to the parent's position.
				Spawned.transform.SetParent(null);
				Spawned.transform.position = offset;
				Spawned.SetDirection(facingRight);
				Spawned.SetFacingRight(parent, facingRight);
			}
			else if (Spawned.UseParent)
			{
				// The instance stays a child of the spawner, so it moves with it, and its scale is
				// reset to one.
				Spawned.transform.SetParent(parent);
				Spawned.transform.localPosition = offset;
				Spawned.transform.localScale = Vector3.one;
			}
			else
			{
				Spawned.transform.SetParent(null);
				Spawned.position = parent.position + offset;
				Spawned.SetDirection(facingRight);
				Spawned.SetFacingRight(parent, facingRight);
			}
			Spawned.SetDirection(facingRight);
			RegisterCallbackDespawn();
		}

		private void RegisterCallbackDespawn()
		{
			// Only NoDuplicate slots need Spawned cleared on despawn, so only they register the
			// callback.
			if (NoDuplicate)
			{
				Spawned.RegisterCallbackDespawn(OnDespawnVFX);
			}
		}

		public void DespawnVFX()
		{
			if (UseCustomDespawn)
			{
				if (Spawned != null)
				{
					Spawned.ForceDespawn();
				}
			}
		}

		public void ForceDespawnVFX()
		{
			if (Spawned != null)
			{
				Spawned.ForceDespawn();
			}
		}

		private void OnDespawnVFX()
		{
			Spawned.UnregisterCallbackDespawn(OnDespawnVFX);
			Spawned = null;
		}

		public void AnimationHit()
		{
			if (Spawned != null)
			{
				Spawned.Animator.AnimationHit();
			}
		}
	}
}
