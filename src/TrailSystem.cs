/*
 * Spawns named trail prefabs under this object and aims each at the owner's character renderer.
 * Each spawned entity stays in entities until its despawn callback removes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    public class TrailSystem : XBehaviour
    {
        public Character Owner;

        public void SpawnTrail(string prefabName)
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                return;
            }

            TrailEntity entity = ResourceManager.SpawnPrefab<TrailEntity>(prefabName, transform);
            if (entity == null)
            {
                return;
            }

            // Owner must be set before any trail is spawned.
            entity.Initialize(Owner.characterRenderer);
            entity.RegisterCallbackDespawn(() =>
            {
                if (entities.Contains(entity))
                {
                    entities.Remove(entity);
                }
            });
            // The Contains check keeps one instance from being listed twice.
            if (!entities.Contains(entity))
            {
                entities.Add(entity);
            }
        }

        public void Unregister(TrailEntity entity)
        {
        }

        public List<TrailEntity> entities = new List<TrailEntity>();
    }
}
