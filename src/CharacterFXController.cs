/*
 * Maps each child CharacterVFX and CharacterSFX by its EffectType, so callers can trigger a
 * character's visual and sound effects with one type value. OnInit must run before any spawn call,
 * because the dictionaries are filled only there. Spawn, despawn and clear calls do nothing for a
 * type with no entry. Facing and grounded state come from the owning Character found among the
 * parents, unless the caller passes facing itself. An index taken from the player's Weapon core,
 * when one is equipped, is passed on as the variant index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
	public class CharacterFXController : XBehaviour
	{
		private Dictionary<CharacterFXTypes, CharacterVFX> m_VFXs = new Dictionary<CharacterFXTypes, CharacterVFX>();
		private Dictionary<CharacterFXTypes, CharacterSFX> m_SFXs = new Dictionary<CharacterFXTypes, CharacterSFX>();

		private Character m_owner;

		protected override void OnInit()
		{
			base.OnInit();

			// Every overload except SpawnVFX(FXType) reads m_owner without a null check, so those
			// overloads need this parent Character to exist.
			m_owner = FindFirstParentCompnent<Character>();
			CharacterVFX[] vfxs = GetComponentsInChildren<CharacterVFX>();
			for (int i = 0; i < vfxs.Length; ++i)
			{
				// Only the first component found for an EffectType is kept; later ones with the
				// same type are ignored.
				if (!m_VFXs.ContainsKey(vfxs[i].EffectType))
				{
					m_VFXs.Add(vfxs[i].EffectType, vfxs[i]);
				}
			}

			CharacterSFX[] sfxs = GetComponentsInChildren<CharacterSFX>();
			for (int i = 0; i < sfxs.Length; ++i)
			{
				if (!m_SFXs.ContainsKey(sfxs[i].EffectType))
				{
					m_SFXs.Add(sfxs[i].EffectType, sfxs[i]);
				}
			}
		}

		private void OnAnimationEventVFX(CharacterFXTypes FXType)
		{
			SpawnFX(FXType);
		}

		private void OnAnimationEventCoreVFX(CharacterFXTypes FXType)
		{
			int index = 0;
			if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon))
			{
				// The Weapon core's type, as an int, becomes the variant index; with no Weapon
				// core the index stays 0. Unlike SpawnWeaponCoreFX, this makes no owner check.
				index = GameApp.data.core.Find(CoreAttackMethods.Weapon).GetCoreType().Enum32ToInt();
			}

			SpawnFXWithIndex(FXType, index);
		}

		public void SpawnFX(CharacterFXTypes FXType)
		{
			SpawnVFX(FXType);
			SpawnSFX(FXType);
		}

		public void SpawnFXWithFacing(CharacterFXTypes FXType, bool facingRight)
		{
			SpawnVFX(FXType, facingRight);
			SpawnSFX(FXType);
		}

		public void SpawnFXWithIndex(CharacterFXTypes FXType, int index)
		{
			SpawnVFX(FXType, index);
			SpawnSFX(FXType, index);
		}

		public void SpawnFXWithFacingAndIndex(CharacterFXTypes FXType, bool facingRight, int index)
		{
			SpawnVFX(FXType, facingRight, index);
			// The sound here always plays variant 0; only the visual uses the index.
			SpawnSFX(FXType);
		}

		/// <summary> Weapon 유물 타입에 따라 스킬 FX를 스폰한다 </summary>
		public void SpawnWeaponCoreFX(CharacterFXTypes FXType)
		{
			if (m_owner == null)
			{
				return;
			}

			if (!(m_owner is PlayerCharacter))
			{
				return;
			}

			int index = 0;
			if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon))
			{
				var weapon = GameApp.data.core.Find(CoreAttackMethods.Weapon);
				if (weapon != null)
				{
					index = weapon.GetCoreType().Enum32ToInt();
				}
			}

			SpawnFXWithIndex(FXType, index);
		}

		public void DespawnFX(CharacterFXTypes FXType)
		{
			DespawnVFX(FXType);
			DespawnSFX(FXType);
		}


		public void SpawnVFX(CharacterFXTypes FXType)
		{
			if (!m_VFXs.ContainsKey(FXType))
			{
				return;
			}

			// With no owner, CharacterVFX.SpawnVFX() takes facing from its own scale sign and
			// treats the character as airborne.
			if (m_owner != null)
			{
				m_VFXs[FXType].SpawnVFX(m_owner.FacingRight, m_owner.collisionController.IsGrounded, 0);
				return;
			}
			else
			{
				m_VFXs[FXType].SpawnVFX();
			}
		}

		public void SpawnVFX(CharacterFXTypes FXType, bool facingRight)
		{
			if (!m_VFXs.ContainsKey(FXType))
			{
				return;
			}

			m_VFXs[FXType].SpawnVFX(facingRight, m_owner.collisionController.IsGrounded, 0);
		}

		public void SpawnVFX(CharacterFXTypes FXType, int index)
		{
			if (!m_VFXs.ContainsKey(FXType))
			{
				return;
			}

			m_VFXs[FXType].SpawnVFX(m_owner.FacingRight, m_owner.collisionController.IsGrounded, index);
		}

		public void SpawnVFX(CharacterFXTypes FXType, bool facingRight, int index)
		{
			if (!m_VFXs.ContainsKey(FXType))
			{
				return;
			}

			m_VFXs[FXType].SpawnVFX(facingRight, m_owner.collisionController.IsGrounded, index);
		}

		public void SpawnSFX(CharacterFXTypes FXType)
		{
			if (!m_SFXs.ContainsKey(FXType))
			{
				return;
			}

			m_SFXs[FXType].Play(0);
		}

		public void SpawnSFX(CharacterFXTypes FXType, int index)
		{
			if (!m_SFXs.ContainsKey(FXType))
			{
				return;
			}

			m_SFXs[FXType].Play(index);
		}

		public void DespawnVFX(CharacterFXTypes FXType)
		{
			if (!m_VFXs.ContainsKey(FXType))
			{
				return;
			}

			m_VFXs[FXType].DespawnFX();
		}

		public void DespawnSFX(CharacterFXTypes FXType)
		{
			if (!m_SFXs.ContainsKey(FXType))
			{
				return;
			}

			m_SFXs[FXType].Stop();
		}

		public void Clear()
		{
			// Only types with a VFX entry are visited; DespawnFX then also stops an SFX of the
			// same type, but a type that has only an SFX is not stopped here.
			foreach (var vfx in m_VFXs)
			{
				DespawnFX(vfx.Key);
			}
		}


		public virtual void SpawnSkillFX(WeaponNames weaponName) { }
	}
}
