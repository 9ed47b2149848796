/*
 * Owns the stack entities of one character, keeps them in a list and connects them to a shared UI
 * stack group. Entities already under this object are collected at init. Initialize must then run
 * to spawn the group and to set each entity's group and attacker and initialize it. Stacks added
 * later are spawned from the pool, initialized and appended, and lookups scan the list by name.
 * Player stat change events are routed to the matching entity so its maximum, attack count or
 * duration is recomputed.
 */
using System.Collections.Generic;
using ObmeRix.UI;

namespace ObmeRix
{
    public class StackSystem : XBehaviour
    {
        public Character Owner;
        public bool BlockSpawnStackGroup;

        private UIStackGroup stackGroup;
        /// <summary>
        /// Ordered list searched linearly. Add does not check for an existing name, so Find and
        /// Remove act on the first match.
        /// </summary>
        private List<StackEntity> entities = new List<StackEntity>();

        protected override void OnInit()
        {
            base.OnInit();
            // Only active objects are collected, since GetComponentsInChildren skips inactive ones
            // by default.
            var childEntities = GetComponentsInChildren<StackEntity>();
            if (childEntities != null && childEntities.Length > 0)
            {
                for (int i = 0; i < childEntities.Length; i++)
                {
                    if (childEntities[i] != null)
                    {
                        entities.Add(childEntities[i]);
                    }
                }
            }
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnCharacterStatUpdated);
            GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnCharacterStatUpdated);
            GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_UPDATED, OnCharacterStatUpdated);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnCharacterStatUpdated);
            GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnCharacterStatUpdated);
            GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_UPDATED, OnCharacterStatUpdated);
        }

        private void OnCharacterStatUpdated(StatNames statName)
        {
            // Each case mirrors a bonus stat read in StackEntity. A new bonus there needs a case
            // here, or the entity keeps its old value until it is initialized again.
            switch (statName)
            {
                case StatNames.BurnMaxStackCount:
                    var sne = Find(StackNames.Ignition);
                    if (sne != null)
                    {
                        sne.SetMaxCount();
                    }
                    break;
                case StatNames.FrozenMaxStackReduction:
                    var snf = Find(StackNames.Frozen);
                    if (snf != null)
                    {
                        snf.SetMaxCount();
                    }
                    break;
                case StatNames.HeatStackMaxLevel:
                    var snh = Find(StackNames.Heat);
                    if (snh != null)
                    {
                        snh.SetMaxCount();
                    }
                    break;
                case StatNames.GunDiffusionStackMaxLevel:
                    var sngd = Find(StackNames.GunDiffusion);
                    if (sngd != null)
                    {
                        sngd.SetMaxCount();
                    }
                    break;

                case StatNames.GaleBladeMaxLevel:
                    var sngb = Find(StackNames.GaleBlade);
                    if (sngb != null)
                    {
                        sngb.SetMaxCount();
                    }
                    break;

                // The Ignition stack reacts to two stats: this one for its attack interval, the
                // earlier one for its maximum.
                case StatNames.BurnAttackStackCount:
                    var sneab = Find(StackNames.Ignition);
                    if (sneab != null)
                    {
                        sneab.SetAttackCount();
                    }
                    break;

                case StatNames.HeatStackDuration:
                    var sneh = Find(StackNames.Heat);
                    if (sneh != null)
                    {
                        sneh.SetDuration();
                    }
                    break;

                case StatNames.GunDiffusionStackDuration:
                    var sngdd = Find(StackNames.GunDiffusion);
                    if (sngdd != null)
                    {
                        sngdd.SetDuration();
                    }
                    break;

                default:
                    break;
            }
        }

        public void Initialize()
        {
            // The group must exist before the entities are initialized, since
            // InitializeStackEntities passes it to each.
            SpawnUIStackGroup();
            InitializeStackEntities();
            SetUIStackGroupOfEntities();
        }

        public bool ContainsKey(StackNames stackName)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i].Name == stackName)
                {
                    return true;
                }
            }

            return false;
        }

        public StackEntity Find(StackNames stackName)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i].Name == stackName)
                {
                    return entities[i];
                }
            }

            return null;
        }

        public void Add(StackNames stackName, Character attacker)
        {
            // Adding and removing are ignored once the owner's vital reports death. Owner must be
            // set, as it is not null-checked here.
            if (Owner.MyVital.CheckDied())
                return;

            SpawnEntity(stackName, attacker);
            SetUIStackGroupOfEntities();
        }

        public void Remove(StackNames stackName)
        {
            if (Owner.MyVital.CheckDied())
                return;

            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i].Name == stackName)
                {
                    // Despawn hides the gauge and returns the object to the pool before its list
                    // slot is dropped; only the first entity with the name is removed.
                    entities[i].Despawn();
                    entities.RemoveAt(i);
                    return;
                }
            }
        }

        public void Clear()
        {
            // Entity references to the group are cleared before the group is despawned, so stacks
            // updated later skip their UI steps; the entities stay in the list.
            ResetUIStackGroup();
            DespawnUIStackGroup();
        }

        public int GetStackCount(StackNames stackName)
        {
            if (stackName == StackNames.None)
                return 0;

            // An unknown name yields 0 rather than an error, just like StackNames.None.
            if (!ContainsKey(stackName))
                return 0;

            return Find(stackName).Count;
        }

        public void AddStackCount(StackNames stackName)
        {
            StackEntity stackEntity = Find(stackName);
            if (stackEntity != null)
            {
                // A missing stack is ignored, so counting never creates a stack; Add must come
                // first.
                stackEntity.AddCount();
            }
        }

        public bool CheckStackMaxCount(StackNames stackName)
        {
            if (!ContainsKey(stackName))
                return false;

            // Example: a stack at 5 of 5 returns true, and a name not present returns false.
            return Find(stackName).CheckMaxCount();
        }

        private void SpawnEntity(StackNames stackName, Character attacker)
        {
            if (stackName == StackNames.None)
                return;

            // Name, group and attacker are set before Initialize because the entity looks up its
            // data by Name during it.
            StackEntity enetity = ResourceManager.SpawnStackEntity(transform);
            if (enetity != null)
            {
                enetity.Name = stackName;
                enetity.StackGroup = stackGroup;
                enetity.SetAttacker(attacker);
                enetity.Initialize();
                entities.Add(enetity);
            }
        }

        private void InitializeStackEntities()
        {
            if (entities != null && entities.Count > 0)
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    if (entities[i] != null)
                    {
                        entities[i].StackGroup = stackGroup;
                        // Entities that were already children are credited to the owner as
                        // attacker.
                        entities[i].SetAttacker(Owner);
                        entities[i].Initialize();
                    }
                }
            }
        }

        private void SpawnUIStackGroup()
        {
            // With the flag set or no Owner, no group is spawned, and entities get a null group
            // unless SetUIStackGroupExtern provides one.
            if (BlockSpawnStackGroup)
                return;

            if (Owner != null)
            {
                stackGroup = ResourceManager.SpawnStackGroup(Owner.HUDPoint);
            }
        }

        public void SetUIStackGroupExtern(UIStackGroup stackGroup)
        {
            // Lets another component supply a shared group, which is pushed to every current
            // entity at once.
            this.stackGroup = stackGroup;
            SetUIStackGroupOfEntities();
        }

        private void SetUIStackGroupOfEntities()
        {
            if (entities != null)
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    entities[i].StackGroup = stackGroup;
                }
            }
        }

        private void DespawnUIStackGroup()
        {
            if (stackGroup != null)
            {
                stackGroup.Despawn();
            }
        }

        private void ResetUIStackGroup()
        {
            for (int i = 0; i < entities.Count; i++)
            {
                entities[i].StackGroup = null;
            }
        }
    }
}
