/*
 * Decides whether the owner's defence blocks an incoming hit by checking which side of the owner
 * the hit comes from, relative to its facing. TryDefence first rules out hits that are never
 * blocked. It then branches on the attack entity's parent type. Weapon hits are judged by the
 * attacker's position and projectile hits by the hit's recorded attack position. Both side checks
 * draw a debug line whose color shows the result.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    public class DefenceSystem : XBehaviour
    {
        public Character Owner;
        public bool UseDefence;


        public void SetUseDefence(bool useDefence)
        {
            UseDefence = useDefence;
        }

        /// <summary>
        /// Returns true only when defence is on, the hitmark is neither suicide nor execution, the
        /// owner did not hit itself, and the hit comes from the front. A parent type of None logs
        /// an error and counts as not defended.
        /// </summary>
        public bool TryDefence(DamageInfo damageInfo)
        {
            if (!UseDefence)
            {
                return false;
            }

            if (damageInfo.DataHitmark.Name == HitmarkNames.Suicide)
            {
                return false;
            }

            if (damageInfo.DataHitmark.Name == HitmarkNames.Execution)
            {
                return false;
            }

            if (damageInfo.attacker == Owner)
            {
                return false;
            }

            // Parent types other than Weapon, Projectile and None fall to the default case and are
            // never defended.
            switch (damageInfo.attackEntity.ParentType)
            {
                case AttackEntity.ParentTypes.Weapon:
                    return TryDefenceByCharacter(damageInfo);

                case AttackEntity.ParentTypes.Projectile:
                    return TryDefenceByProjectile(damageInfo);

                case AttackEntity.ParentTypes.None:
                    Log.Error("DamageInfo Attack Entity`s Parent Type is 'None'. {0}",
                          damageInfo.attackEntity.GetHierarchyPath());
                    return false;

                default:
                    return false;
            }
        }

        private bool TryDefenceByCharacter(DamageInfo damageInfo)
        {
            // Facing right, an attacker with a smaller x is behind and gets through. For example,
            // an owner at x=5 and an attacker at x=3 returns false. Equal x counts as in front, so
            // it is defended.
            if (Owner.FacingRight)
            {
                if (Owner.position.x > damageInfo.attacker.position.x)
                {
                    DebugEx.DrawLine(Owner.position, damageInfo.attacker.position, Color.red);
                    return false;
                }
            }
            else
            {
                if (Owner.position.x < damageInfo.attacker.position.x)
                {
                    DebugEx.DrawLine(Owner.position, damageInfo.attacker.position, Color.red);
                    return false;
                }
            }

            // Green marks a defended weapon hit and red an undefended one.
            DebugEx.DrawLine(Owner.position, damageInfo.attacker.position, Color.green);
            return true;
        }

        /// <summary>
        /// Uses the same front/back test as TryDefenceByCharacter, but the side comes from the
        /// recorded attack position rather than the attacker's position. Blue marks defended and
        /// magenta undefended.
        /// </summary>
        private bool TryDefenceByProjectile(DamageInfo damageInfo)
        {
            if (Owner.FacingRight)
            {
                if (Owner.position.x > damageInfo.AttackPosition.x)
                {
                    DebugEx.DrawLine(Owner.position, damageInfo.AttackPosition, Color.magenta);
                    return false;
                }
            }
            else
            {
                if (Owner.position.x < damageInfo.AttackPosition.x)
                {
                    DebugEx.DrawLine(Owner.position, damageInfo.AttackPosition, Color.magenta);
                    return false;
                }
            }

            DebugEx.DrawLine(Owner.position, damageInfo.AttackPosition, Color.blue);
            return true;
        }
    }
}
