/*
 * Pooled trail effect that copies a character's main sprite and forwards forced despawns and
 * despawn callbacks to its AutoDespawn component.
 */
using Lean.Pool;
using SpriteTrail;
using UnityEngine.Events;

namespace ObmeRix
{
    public class TrailEntity : XBehaviour, IPoolable
    {
        public SpriteTrailBehaviour TrailBehaviour;
        public AutoDespawn AutoDespawn;

        public void Initialize(CharacterRenderer characterRenderer)
        {
            if (TrailBehaviour != null)
            {
                TrailBehaviour.m_SpriteToDuplicate = characterRenderer.MainRenderer;
            }
        }

        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        /// <summary>
        /// This and RegisterCallbackDespawn do nothing without an AutoDespawn, so a callback passed
        /// then is never called.
        /// </summary>
        public void ForceDespawn()
        {
            if (AutoDespawn != null)
            {
                AutoDespawn.ForceDespawn();
            }
        }

        public void RegisterCallbackDespawn(UnityAction onDespawn)
        {
            if (AutoDespawn != null)
            {
                AutoDespawn.RegisterCallbackDespawn(onDespawn);
            }
        }
    }
}
