using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Scene-wide registry of live projectiles; the last one initialised becomes Instance.
    /// Projectiles add themselves when they initialise and remove themselves when they despawn.
    /// </summary>
    public class ProjectileManager : XBehaviour
    {
        public static ProjectileManager Instance;

        public List<Projectile> m_projectiles = new List<Projectile>();

        protected override void OnInit()
        {
            base.OnInit();

            Instance = this;
        }

        protected override void OnRelease()
        {
            base.OnRelease();

            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Add(Projectile projectile)
        {
            if (projectile == null)
            {
                Log.Error("ProjectileManager:Add() projectile is null.");
                return;
            }

            if (m_projectiles.Contains(projectile))
            {
                return;
            }

            m_projectiles.Add(projectile);
        }

        public void Remove(Projectile projectile)
        {
            if (projectile == null)
            {
                return;
            }

            m_projectiles.Remove(projectile);
        }

        /// <summary>
        /// The live projectile that owns the collider (on itself or on one of its children).
        /// </summary>
        public Projectile Find(Collider2D collider)
        {
            if (collider == null)
            {
                return null;
            }

            for (int i = 0; i < m_projectiles.Count; i++)
            {
                if (m_projectiles[i] == null)
                {
                    continue;
                }

                if (m_projectiles[i].CompareCollider(collider))
                {
                    return m_projectiles[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Destroys every live projectile. The list is copied first because each projectile
        /// removes itself while it despawns.
        /// </summary>
        public void DestroyAll()
        {
            List<Projectile> projectiles = new List<Projectile>(m_projectiles);
            for (int i = 0; i < projectiles.Count; i++)
            {
                if (projectiles[i] != null)
                {
                    projectiles[i].Destroy();
                }
            }

            m_projectiles.Clear();
        }
    }
}
