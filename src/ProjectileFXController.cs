using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// Plays a projectile's visual and sound effects. Every field is optional: each method checks
    /// its field for null, so an unassigned prefab or sound is simply skipped.
    /// </summary>
    public class ProjectileFXController : XBehaviour {
        public CharacterSFX SpawnSFX;
        public CharacterSFX CollisionSFX;
        public GameObject PrefabSpawnFX;
        public GameObject PrefabCollisionHitFX;
        public GameObject PrefabAttackFX;
        public GameObject PrefabDamageFX;
        public GameObject PrefabDestroyFX;

        public GameObject PrefabTrajectoryFX;

        /// <summary>
        /// Spawns the visual at the projectile's current position, passing facingRight so the
        /// effect can be oriented, then starts the spawn sound. DespawnSpawnFX stops that same
        /// sound.
        /// </summary>
        public void SpawnSpawnFX(bool facingRight) {
            if (PrefabSpawnFX != null) {
                ResourceManager.SpawnVFX(PrefabSpawnFX, transform.position, facingRight);
            }

            if (SpawnSFX != null) {
                SpawnSFX.Play();
            }
        }

        public void DespawnSpawnFX() {
            if (SpawnSFX != null) {
                SpawnSFX.Stop();
            }
        }

        public void SpawnAttackFX(bool facingRight) {
            if (PrefabAttackFX != null) {
                ResourceManager.SpawnVFX(PrefabAttackFX, transform.position, facingRight);
            }
        }

        /// <summary>
        /// Only plays the collision sound; the matching visual is spawned separately by
        /// SpawnCollisionHitFX.
        /// </summary>
        public void SpawnCollisionFX() {
            if (CollisionSFX != null) {
                CollisionSFX.Play();
            }
        }

        public void SpawnDestroyFX(bool facingRight) {
            if (PrefabDestroyFX != null) {
                ResourceManager.SpawnVFX(PrefabDestroyFX, transform.position, facingRight);
            }
        }

        public void SpawnDamageFX(bool facingRight) {
            if (PrefabDamageFX != null) {
                ResourceManager.SpawnVFX(PrefabDamageFX, transform.position, facingRight);
            }
        }

        /// <summary>
        /// The other spawners place their effect at the projectile's own position, but this one
        /// uses the position the caller supplies.
        /// </summary>
        public void SpawnCollisionHitFX(Vector2 position, bool facingRight) {
            if (PrefabCollisionHitFX != null) {
                ResourceManager.SpawnVFX(PrefabCollisionHitFX, position, facingRight);
            }
        }
    }
}
