/*
 * A pooled marker with no spawn or despawn work, which returns itself to the pool after a delay of
 * one frame's time.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIExclamation : XBehaviour, Lean.Pool.IPoolable
	{
		public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
		}

		public void Despawn()
		{
			ResourceManager.Despawn(gameObject, Time.deltaTime);
		}
	}
}
