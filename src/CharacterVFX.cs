/*
 * Holds the ConditionVFX entries for one effect type and spawns them on this object's transform.
 * Repeating entries are spawned over time by a coroutine and the rest at once. Every spawn first
 * sets a prefab index and an offset index on the entry, which its SpawnVFXs call then reads.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
	public class CharacterVFX : XBehaviour
	{
		public CharacterFXTypes EffectType;
		public ConditionVFX[] VFX;

		public void SpawnVFX()
		{
			if (VFX == null)
			{
				return;
			}

			if (VFX.Length == 0)
			{
				return;
			}

			// A zero or negative x scale counts as facing left; this overload always treats the
			// character as airborne and uses index 0.
			bool facingRight = lossyScale.x > 0f;
			for (int i = 0; i < VFX.Length; i++)
			{
				if (VFX[i] != null)
				{
					if (VFX[i].UseRepeat)
					{
						StartCoroutine(ProcessContinuousSpawn(VFX[i], facingRight, false, 0));
					}
					else
					{
						VFX[i].SetPrefabIndex(0);
						VFX[i].SetOffsetIndex(0);
						VFX[i].SpawnVFXs(this.transform, facingRight, isGround: false);
					}
				}
			}
		}

		public void SpawnVFX(bool facingRight, bool isGround, int index)
		{
			if (VFX == null)
			{
				return;
			}

			if (VFX.Length == 0)
			{
				return;
			}

			for (int i = 0; i < VFX.Length; i++)
			{
				if (VFX[i] != null)
				{
					if (VFX[i].UseRepeat)
					{
						StartCoroutine(ProcessContinuousSpawn(VFX[i], facingRight, isGround, index));
					}
					else
					{
						VFX[i].SetPrefabIndex(index);
						VFX[i].SetOffsetIndex(0);
						VFX[i].SpawnVFXs(this.transform, facingRight, isGround);
					}
				}
			}
		}

		public void DespawnFX()
		{
			for (int i = 0; i < VFX.Length; i++)
			{
				VFX[i].DespawnVFX();
			}
		}

		public void AnimationHit()
		{
			for (int i = 0; i < VFX.Length; i++)
			{
				VFX[i].AnimationHit();
			}
		}

		private IEnumerator ProcessContinuousSpawn(ConditionVFX vfx, bool facingRight, bool isGround, int index)
		{
			// Each pass steps the offset index. For example, RepeatCount 3 with RepeatInterval 0.2
			// spawns with offsets 0, 1 and 2 at about 0, 0.2 and 0.4 seconds; a count of 0 spawns
			// nothing.
			for (int i = 0; i < vfx.RepeatCount; i++)
			{
				vfx.SetPrefabIndex(index);
				vfx.SetOffsetIndex(i);
				vfx.SpawnVFXs(this.transform, facingRight, isGround);
				yield return new WaitForSeconds(vfx.RepeatInterval);
			}
		}
	}
}
