/*
 * Tracks the owner's skill projectiles so they can all be cleared at once. Register and unregister
 * ignore any attack method that XAttackComparer.IsSkill rejects.
 */
using System.Collections.Generic;

namespace ObmeRix
{
    public class ProjectileTraceSystem : XBehaviour
    {
        public PlayerCharacter Owner;

        public List<Projectile> SkillProjectiles = new List<Projectile>();

        /// <summary>
        /// Null projectiles and non-skill attack methods are ignored, and a projectile already in
        /// the list is not added again.
        /// </summary>
        public void RegisterProjectile(Projectile projectile, AttackMethods attackMethod)
        {
            if (projectile == null)
            {
                return;
            }

            if (!XAttackComparer.IsSkill(attackMethod))
            {
                return;
            }

            if (!SkillProjectiles.Contains(projectile))
            {
                SkillProjectiles.Add(projectile);
            }
        }

        public void UnregisterProjectile(Projectile projectile, AttackMethods attackMethod)
        {
            if (!XAttackComparer.IsSkill(attackMethod))
            {
                return;
            }

            if (SkillProjectiles.Contains(projectile))
            {
                SkillProjectiles.Remove(projectile);
            }
        }

        /// <summary>
        /// Each tracked projectile gets ForceApplyReturn and then Destroy. The return value says
        /// whether there was anything to clear, and it is false for an empty list.
        /// </summary>
        public bool ForceDestroySkillProjectile()
        {
            if (SkillProjectiles != null && SkillProjectiles.Count > 0)
            {
                for (int i = 0; i < SkillProjectiles.Count; i++)
                {
                    SkillProjectiles[i].ForceApplyReturn();
                    SkillProjectiles[i].Destroy();
                }

                // The list is emptied only after every entry is processed, so the next call
                // returns false until new skill projectiles are registered.
                SkillProjectiles.Clear();

                return true;
            }

            return false;
        }
    }
}
