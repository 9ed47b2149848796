using System;
using System.Collections.Generic;

namespace ObmeRix
{
    /// <summary>
    /// Chain state shared by one shot of a chaining projectile and the follow-up shots it sets off.
    /// The first chain records the targets it hits; a follow-up entity receives the record through
    /// Replace and skips those targets, and each hop spends one of ChainCount. With
    /// RegisterTargetTypes.None no targets are recorded, and Infinity never runs out of hops.
    /// </summary>
    [Serializable]
    public class XChainProjectile
    {
        public int Index;
        public Character Owner;
        public AttackEntity AttackEntity;

        public RegisterTargetTypes RegisterTargetType;
        public int ChainCount;

        public List<Projectile> Projectiles = new List<Projectile>();
        public List<Vital> Targets = new List<Vital>();

        public void SetIndex(int index)
        {
            Index = index;
        }

        public void SetOwner(Character owner)
        {
            Owner = owner;
        }

        public void SetAttackEntity(AttackEntity attackEntity)
        {
            AttackEntity = attackEntity;
        }

        /// <summary>
        /// Starts a new chain: the hop count is set and every record of an earlier launch is
        /// dropped.
        /// </summary>
        public void Initialize(RegisterTargetTypes registerTargetType, int chainCount)
        {
            RegisterTargetType = registerTargetType;
            ChainCount = chainCount;

            Projectiles.Clear();
            Targets.Clear();
        }

        /// <summary>
        /// Forgets the projectiles of the last launch. The recorded targets are dropped only when
        /// this chain registers targets of the given type, so Reset(None) keeps the targets a
        /// follow-up chain received through Replace.
        /// </summary>
        public void Reset(RegisterTargetTypes registerTargetType)
        {
            Projectiles.Clear();

            if (RegisterTargetType == registerTargetType)
            {
                Targets.Clear();
            }
        }

        /// <summary>
        /// Takes over the chain state of another chain (its type, remaining hops and hit targets).
        /// The index, owner and attack entity of this chain stay as they are.
        /// </summary>
        public void Replace(XChainProjectile chainProjectile)
        {
            if (chainProjectile == null || ReferenceEquals(chainProjectile, this))
            {
                return;
            }

            RegisterTargetType = chainProjectile.RegisterTargetType;
            ChainCount = chainProjectile.ChainCount;

            Targets.Clear();
            Targets.AddRange(chainProjectile.Targets);
        }

        public void AddProjectile(Projectile projectile)
        {
            if (projectile == null)
            {
                return;
            }

            if (!Projectiles.Contains(projectile))
            {
                Projectiles.Add(projectile);
            }
        }

        public void RemoveProjectile(Projectile projectile)
        {
            Projectiles.Remove(projectile);
        }

        /// <summary>
        /// Records a hit target, unless this chain does not register targets.
        /// </summary>
        public void AddTarget(Vital target)
        {
            if (target == null)
            {
                return;
            }

            if (RegisterTargetType == RegisterTargetTypes.None)
            {
                return;
            }

            if (!Targets.Contains(target))
            {
                Targets.Add(target);
            }
        }

        public bool ContainsTarget(Vital target)
        {
            if (target == null)
            {
                return false;
            }

            return Targets.Contains(target);
        }

        /// <summary>
        /// True while another hop may follow.
        /// </summary>
        public bool CheckChainable()
        {
            if (RegisterTargetType == RegisterTargetTypes.Infinity)
            {
                return true;
            }

            return ChainCount > 0;
        }

        /// <summary>
        /// Spends one hop. Returns false, spending nothing, when no hop is left.
        /// </summary>
        public bool UseChain()
        {
            if (!CheckChainable())
            {
                return false;
            }

            if (RegisterTargetType != RegisterTargetTypes.Infinity)
            {
                ChainCount--;
            }

            return true;
        }
    }
}
