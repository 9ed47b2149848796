using UnityEngine;

namespace Lean.Pool
{
    /// <summary>This interface allows you to define how an object copes with being spawned or despawned.</summary>
    public interface IPoolable
    {
        /// <summary>
        /// Pooled instances are reused and Awake runs only once, so reset per-use state in these
        /// hooks.
        /// </summary>
        void OnSpawn();
        void OnDespawn();
    }
}
