/*
 * Routes ammo requests for one character to the XAmmoEntity whose AttackType matches the given
 * attack type. Almost every method looks the entity up with a linear Find and forwards the call.
 * When no entity matches, void methods do nothing and bool methods return false. OnDespawn,
 * ClearUCAmmo and RefeshFlipAll act on every entity. TryUseFireWithAmmo with an order is the only
 * method that picks among several entities sharing one attack type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
	public class AmmoSystem : XBehaviour
	{
		public Character Owner;

		/// <summary>
		/// List order matters: Find returns the earliest entity with a matching attack type, and
		/// FindAll keeps list order, so the order argument counts in that sequence.
		/// </summary>
		public List<XAmmoEntity> Entities = new List<XAmmoEntity>();

		/// <summary>
		/// Despawns the UC ammo of every entity, whatever its attack type; this is the same loop as
		/// ClearUCAmmo.
		/// </summary>
		public void OnDespawn()
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				Entities[i].DespawnUCAmmo();
			}
		}

		/// <summary>
		/// 재장전 시간을 감소시킵니다.
		/// </summary>
		public void SetReloadDurationReduction(CharacterAttackTypes attackType, float reduction)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.SetReloadDurationReduction(reduction);
			}
		}

		public void Initialize(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.Initialize();
			}
		}

		public void AddLoadedAmmos(CharacterAttackTypes attackType, int loadedAmmos)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.AddLoadedAmmos(loadedAmmos);
			}
		}

		public void Reload(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.Reload();
			}
		}

		public void ReloadAtOnce(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.ReloadAtOnce();
			}
		}

		public void ReloadOneByOne(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				// The entity's reload step runs before its UI ammo update, so the UI is refreshed
				// after the reload call.
				ammo.ReloadOneByOne();
				ammo.ReloadOneByOneUIAmmo();
			}
		}

		public void StopReload(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.StopReload();
			}
		}

		/// <summary>
		/// False covers both cases: the entity refused the shot, or no entity is registered for the
		/// type. Callers cannot tell these apart.
		/// </summary>
		public bool TryUseFireWithAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.TryUseFireWithAmmo();
			}

			return false;
		}

		/// <summary>
		/// Order indexes only the entities with this attack type, in list order. For example, with
		/// entries of types [A, B, A], type A with order 1 picks the third entry. Order 2 fails the
		/// length check and returns false. Order is expected to be zero or more.
		/// </summary>
		public bool TryUseFireWithAmmo(CharacterAttackTypes attackType, int order)
		{
			XAmmoEntity[] ammos = FindAll(attackType);
			if (ammos.Length > order)
			{
				return ammos[order].TryUseFireWithAmmo();
			}

			return false;
		}

		public bool TryReload(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.TryReload();
			}

			return false;
		}

		public bool TryCommandReload(CharacterAttackTypes attackType)
		{
			XAmmoEntity entity = Find(attackType);
			if (entity != null)
			{
				return entity.TryCommandReload();
			}

			return false;
		}

		public bool CheckReloadOneByOne(CharacterAttackTypes attackType)
		{
			XAmmoEntity item = Find(attackType);
			if (item != null)
			{
				// Reads the entity's ReloadType directly instead of asking the entity, so it only
				// tells whether this type is ReloadOneByOne.
				return item.ReloadType == ProjectileReloadTypes.ReloadOneByOne;
			}

			return false;
		}

		public bool CheckUseReload(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.CheckUseReload();
			}

			return false;
		}

		public bool CheckReloadOneForEachShot(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.CheckReloadOneForEachShot();
			}

			return false;
		}

		public bool CheckUseReloadAnimation(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.UseReloadAnimation;
			}

			return false;
		}

		public bool CheckReloading(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.CheckReloading();
			}

			return false;
		}

		public bool CheckHaveMagazine(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.CheckHaveMagazine();
			}

			return false;
		}

		public bool TryUseAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				return ammo.TryUseAmmo();
			}

			return false;
		}

		public void UseAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.UseAmmo();
			}
		}

		public void RefeshFlip(CharacterAttackTypes attackType, Vector3 scale)
		{
			XAmmoEntity ammo = Find(attackType);
			if (ammo != null)
			{
				ammo.RefeshFlip(scale);
			}
		}

		/// <summary>
		/// Applies the same scale to every entity, unlike RefeshFlip, which touches only the first
		/// entity matching the type.
		/// </summary>
		public void RefeshFlipAll(Vector3 scale)
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				Entities[i].RefeshFlip(scale);
			}
		}

		public void SpawnUCAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity held = Find(attackType);
			if (held != null)
			{
				held.SpawnUCAmmo();
			}
		}

		public void ClearUCAmmo()
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				Entities[i].DespawnUCAmmo();
			}
		}

		public void SetCountUCAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity held = Find(attackType);
			if (held != null)
			{
				held.SetCountUCAmmo();
			}
		}

		public void ReloadOnlyOneUIAmmo(CharacterAttackTypes attackType, int index)
		{
			XAmmoEntity held = Find(attackType);
			if (held != null)
			{
				held.ReloadOnlyOneUIAmmo(index);
			}
		}

		public void VisibleUCAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity held = Find(attackType);
			if (held != null)
			{
				held.VisibleUCAmmo();
			}
		}

		public void InvisibleUCAmmo(CharacterAttackTypes attackType)
		{
			XAmmoEntity held = Find(attackType);
			if (held != null)
			{
				held.InvisibleUCAmmo();
			}
		}

		public void SetAmmoText(CharacterAttackTypes attackType)
		{
			XAmmoEntity att = Find(attackType);
			if (att != null)
			{
				att.SetAmmoText();
			}
		}

		/// <summary>
		/// Uses the same match as Find, so it is true exactly when Find would return non-null.
		/// </summary>
		public bool ContainsKey(CharacterAttackTypes attackType)
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				if (Entities[i].AttackType == attackType)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans the whole list in order and returns the first match, or null when there is none.
		/// Every forwarding method above relies on that null to become a no-op.
		/// </summary>
		private XAmmoEntity Find(CharacterAttackTypes attackType)
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				if (Entities[i].AttackType == attackType)
				{
					return Entities[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a new array on every call; the array is empty when nothing matches.
		/// </summary>
		private XAmmoEntity[] FindAll(CharacterAttackTypes attackType)
		{
			List<XAmmoEntity> findedAmmos = new List<XAmmoEntity>();

			for (int i = 0; i < Entities.Count; i++)
			{
				if (Entities[i].AttackType == attackType)
				{
					findedAmmos.Add(Entities[i]);
				}
			}

			return findedAmmos.ToArray();
		}
	}
}
