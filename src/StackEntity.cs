/*
 * Tracks one named stack on a character: a counter that rises with each AddCount, is bounded by a
 * maximum, and is tied to a buff, an optional attack and a UI gauge. Initialize loads the stack's
 * data by Name and derives MaxCount, AttackCount and Duration from that data plus bonus stats on
 * the player character, so Name must be set first. Each AddCount increments the counter and
 * applies the buff once the buff threshold is reached. It fires the attack on every multiple of
 * AttackCount. At the maximum it runs the configured result and an optional cooldown that blocks
 * further counting. Resetting, removing, or the owner losing the linked buff clears the count and
 * its gauge.
 */
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class StackEntity : XBehaviour, Lean.Pool.IPoolable
    {
        public StackNames Name;
        public string StackNameString;

        public int Count;
        public int MaxCount;
        public int AttackCount;
        public float Duration;

        /// <summary>
        /// Holds the single attack entity spawned for this stack; once set it is reused, and
        /// SpawnStackAttackEntity does not create another.
        /// </summary>
        public AttackEntity AttackEntity;
        /// <summary>
        /// UI group that draws this stack's gauge. Every UI step checks it for null, so a stack
        /// without a group still counts.
        /// </summary>
        public UIStackGroup StackGroup;

        private Character owner;
        private Character attacker;
        private StackData dataStack;
        /// <summary>
        /// True while ProcessCooldown runs; AddCount ignores calls until it clears.
        /// </summary>
        private bool isCooldowning = false;
        public Coroutine TimerCoroutine;

        public Character Owner
        {
            get
            {
                // The owning Character is looked up among the parents on first access and cached.
                // If none is found it stays null, and later reads search again.
                if (owner == null)
                {
                    owner = this.FindFirstParentCompnent<Character>();
                }

                return owner;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Initialize();
        }

        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        public void Despawn()
        {
            // Hides this stack's gauge before the object goes back through ResourceManager, so the
            // group keeps no gauge for a despawned stack.
            if (StackGroup != null)
            {
                StackGroup.RemoveStack(Name);
            }
            ResourceManager.Despawn(gameObject);
        }

        public void Initialize()
        {
            // LoadStackData must run first, since the three setters read dataStack.
            LoadStackData();
            SetMaxCount();
            SetAttackCount();
            SetDuration();
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent<SID, int>.Register(GlobalEventType.CHARACTER_BUFF_REMOVED, OnCharacterBuffRemoved);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent<SID, int>.Unregister(GlobalEventType.CHARACTER_BUFF_REMOVED, OnCharacterBuffRemoved);
        }

        /// <summary>
        /// When its owner loses the buff this stack grants, the count is reset, which also hides its
        /// gauge.
        /// </summary>
        private void OnCharacterBuffRemoved(SID sid, int buffTID)
        {
            // The buff arrives as an integer id and is turned back into the enum to compare with
            // this stack's buff.
            BuffNames buffName = BitConvert.IntToEnum32<BuffNames>(buffTID);
            // Filtering by the owner's SID keeps a buff removal on another character from
            // resetting this stack; dataStack must already be loaded.
            if (Owner != null && Owner.SID == sid && dataStack.Buff == buffName)
            {
                ResetCount();
            }
        }

        private void LoadStackData()
        {
            dataStack = JsonDataManager.FindStackDataClone(Name);
        }

        public void SetAttacker(Character attacker)
        {
            this.attacker = attacker;
        }

        public void SetMaxCount()
        {
            int plusMaxCount = 0;

            // Bonuses come from the player character's stats, not the owner's, and only for the
            // listed stacks; other stacks keep the data value.
            if (CharacterManager.playerCharacter != null)
            {
                switch (Name)
                {
                    case StackNames.Ignition:
                        plusMaxCount = CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.BurnMaxStackCount);
                        break;
                    case StackNames.Frozen:
                        plusMaxCount = CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.FrozenMaxStackReduction);
                        break;
                    case StackNames.Heat:
                        plusMaxCount = CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.HeatStackMaxLevel);
                        break;
                    case StackNames.GunDiffusion:
                        plusMaxCount = CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.GunDiffusionStackMaxLevel);
                        break;
                    case StackNames.GaleBlade:
                        plusMaxCount = CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.GaleBladeMaxLevel);
                        break;
                    default:
                        break;
                }
            }

            // Example: a data maximum of 5 and a BurnMaxStackCount of 2 give an Ignition stack a
            // MaxCount of 7. StackSystem re-runs this when that stat changes.
            MaxCount = dataStack.MaxCount + plusMaxCount;

            if (MaxCount > 0)
                LogInfo("스택의 최대 개수를 설정합니다. {0}, {1}+{2} = {3}", Name, dataStack.MaxCount, plusMaxCount, MaxCount);
        }

        public void SetAttackCount()
        {
            // Only Ignition gets a bonus here. With a data value of 3 and a BurnAttackStackCount
            // of 1, the attack fires every 4 stacks.
            AttackCount = dataStack.AttackStackCount;

            if (CharacterManager.playerCharacter != null)
            {
                switch (Name)
                {
                    case StackNames.Ignition:
                        AttackCount += CharacterManager.playerCharacter.statSystem.FindValueToInt(StatNames.BurnAttackStackCount);
                        break;
                    default:
                        break;
                }
            }

            if (AttackCount > 0)
                LogInfo("스택의 히트마크 적용에 필요한 스택 개수를 설정합니다. {0}, {1}", Name.ToLogString(), AttackCount);
        }

        public void SetDuration()
        {
            // Heat and GunDiffusion add a float stat to the data duration; the result is passed to
            // the gauge in ActivateStackGroup.
            Duration = dataStack.Duration;

            if (CharacterManager.playerCharacter != null)
            {
                switch (Name)
                {
                    case StackNames.Heat:
                        Duration += CharacterManager.playerCharacter.statSystem.FindValue(StatNames.HeatStackDuration);
                        break;
                    case StackNames.GunDiffusion:
                        Duration += CharacterManager.playerCharacter.statSystem.FindValue(StatNames.GunDiffusionStackDuration);
                        break;
                    default:
                        break;
                }
            }

            if (Duration > 0)
                LogInfo("스택의 지속시간을 설정합니다. {0}, {1}", Name.ToLogString(), Duration);
        }

        private void RemoveStack()
        {
            // Clears the count and gauge, removes the linked buff, then notifies listeners. The
            // entity itself stays alive for later stacks.
            ResetCount();
            RemoveBuff();

            LogInfo("스택을 삭제합니다. {0}", Name.ToLogString());
            GlobalEvent<StackNames>.Send(GlobalEventType.PLAYER_CHARACTER_STACK_REMOVED, Name);
        }

        public void AddCount()
        {
            // During a cooldown the whole call is skipped, including the buff, attack and UI
            // updates.
            if (isCooldowning) return;

            // 스택의 개수를 MaxCount로 제한하고 개수를 늘립니다.
            if (Count < MaxCount)
            {
                // When MaxCount is 0 the count never rises, and every call takes the max branch
                // below.
                ++Count;
                GlobalEvent<StackNames>.Send(GlobalEventType.PLAYER_CHARACTER_STACK_ADDED, Name);
            }

            // 스택의 개수가 버프 개수만큼 쌓이면 캐릭터에게 버프 적용.
            if (CheckBuffCount())
            {
                // This runs on every call once the count is at or past the threshold, not only
                // when the threshold is first reached. With BuffStackCount 2, counts 2, 3 and
                // later each add, replace or level up the buff.
                AddBuff();
            }

            // 스택의 개수가 공격 개수만큼 쌓이면 캐릭터에게 공격 몬스터 소환.
            if (CheckAttackCount())
            {
                // Example: with AttackCount 3, counts 3 and 6 fire. The entity is spawned on the
                // first hit and only activated again afterwards. At the cap the count stays fixed,
                // so if the cap is a multiple of AttackCount, every repeated call fires.
                SpawnStackAttackEntity();
                ActivateAttack();
            }

            // 스택의 개수가 최대 개수에 도달하면 결과를 실행합니다.
            if (CheckMaxCount())
            {
                // The result comes from data and can re-show the gauge, remove the stack or reset
                // the count.
                ExecuteResult(dataStack.MaxResult);

                // The cooldown starts only when the data gives a positive Cooldown.
                if (dataStack.Cooldown > 0)
                    StartCoroutine(ProcessCooldown());
            }
            else
            {
                // Below the maximum, the gauge is refreshed with the current Duration, MaxCount
                // and Count.
                ActivateStackGroup();
            }

            LogInfo("스택 개수를 추가합니다. {0}, {1}/{2}", Name.ToLogString(), Count, MaxCount);
        }

        public void ResetCount()
        {
            Count = 0;

            LogInfo("스택 개수를 초기화합니다. {0}, {1}/{2}", Name.ToLogString(), Count, MaxCount);
            // Removing the gauge from the group is how the stack is hidden; the buff is left in
            // place.
            DeactivateStackGroup();
        }

        public bool CheckBuffCount()
        {
            // With a BuffStackCount of 0 this is true on every call.
            return (Count >= dataStack.BuffStackCount);
        }

        public bool CheckMaxCount()
        {
            return (Count >= MaxCount);
        }

        private bool CheckAttackCount()
        {
            // Guards the modulo below against division by zero; a value of 0 means the stack never
            // attacks.
            if (AttackCount == 0)
                return false;

            return (Count % AttackCount == 0);
        }

        private void SpawnStackAttackEntity()
        {
            // If the stack's data has no attack hitmark, nothing is spawned and ActivateAttack
            // then does nothing.
            if (dataStack.AttackHitmark == HitmarkNames.None)
                return;

            if (AttackEntity != null)
                return;

            AttackEntity attackEntity = null;
            // The attack is credited to the character that applied the stack when known, otherwise
            // to the owner.
            if (attacker != null)
            {
                attackEntity = ResourceManager.SpawnAttackEntity(attacker, dataStack.AttackHitmark, transform);
            }
            else
            {
                attackEntity = ResourceManager.SpawnAttackEntity(Owner, dataStack.AttackHitmark, transform);
            }

            if (attackEntity != null)
            {
                attackEntity.ParentType = AttackEntity.ParentTypes.Stack;
                attackEntity.SetGrade(1);
                attackEntity.SetLevel(1);

                // Target-type attacks are aimed at the owner's own vital, so the stack's attack
                // hits the character carrying it.
                if (attackEntity.AttackEntityType == AttackEntityTypes.Target)
                {
                    attackEntity.AddTarget(Owner.MyVital);
                }

                AttackEntity = attackEntity;
            }
        }

        private void ActivateAttack()
        {
            if (AttackEntity != null)
            {
                AttackEntity.Activate();
            }
        }

        private void AddBuff()
        {
            if (Owner == null)
                return;

            if (dataStack.Buff == BuffNames.None)
                return;

            BuffData dataBuff = JsonDataManager.FindBuffDataClone(dataStack.Buff);

            // The first application adds the buff. Later ones either replace it, passing the
            // current Count, or call LevelUp, depending on IsInheritLevel.
            if (!Owner.buffSystem.ContainsKey(dataStack.Buff))
            {
                if (dataBuff.IsInheritLevel)
                {
                    Owner.buffSystem.Add(dataStack.Buff, 1, Count);
                    LogInfo("스택 버프를 추가합니다. {0}, {1}, {2}, {3}", Name.ToLogString(), dataBuff.Name.ToLogString(), 1, Count);
                }
                else
                {
                    Owner.buffSystem.Add(dataStack.Buff, 1, 1);
                    LogInfo("스택 버프를 추가합니다. {0}, {1}", Name.ToLogString(), dataBuff.Name.ToLogString());
                }
            }
            else
            {
                if (dataBuff.IsInheritLevel)
                {
                    Owner.buffSystem.Replace(dataStack.Buff, 1, Count);
                    LogInfo("스택 버프를 대체합니다. {0}, {1}, {2}, {3}", Name.ToLogString(), dataBuff.Name.ToLogString(), 1, Count);
                }
                else
                {
                    Owner.buffSystem.LevelUp(dataStack.Buff);
                    LogInfo("스택 버프를 업그레이드합니다. {0}, {1}", Name.ToLogString(), dataBuff.Name.ToLogString());
                }
            }
        }

        public void RemoveBuff()
        {
            // Removes the buff only if the owner has it, so calling this with no buff applied does
            // nothing.
            if (Owner != null && Owner.buffSystem.ContainsKey(dataStack.Buff))
            {
                Owner.buffSystem.Remove(dataStack.Buff);
            }
        }

        private void ActivateStackGroup()
        {
            if (StackGroup != null)
            {
                StackGroup.InitializeGauge(Name);
                // RemoveStack is handed to the group together with Duration as its callback.
                StackGroup.SetDuration(Name, Duration, RemoveStack);
                StackGroup.SetMaxStack(Name, MaxCount);
                StackGroup.SetStack(Name, Count);
            }
        }

        private void DeactivateStackGroup()
        {
            if (StackGroup != null)
            {
                StackGroup.RemoveStack(Name);
            }
        }

        private void ExecuteResult(StackResults result)
        {
            switch (result)
            {
                case StackResults.ActivateStack:
                    ActivateStackGroup();
                    break;
                case StackResults.RemoveStack:
                    RemoveStack();
                    break;
                case StackResults.ResetCount:
                    ResetCount();
                    break;
                default:
                    break;
            }
        }

        private System.Collections.IEnumerator ProcessCooldown()
        {
            // WaitForSeconds uses scaled time, so the cooldown stretches or pauses with
            // Time.timeScale.
            isCooldowning = true;
            yield return new WaitForSeconds(dataStack.Cooldown);
            isCooldowning = false;
        }

        private void LogInfo(string format, params object[] args)
        {
            // All messages go to the Stack log category.
            AssetManager.LogInfo(LogInfoTypes.Stack, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Stack, format, args);
        }
    }
}
