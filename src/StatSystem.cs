/*
 * Keeps a table of stats per character, keyed by StatNames. Each entry is a CharacterStat that
 * starts at the stat data's default value and changes as modifiers are added or removed. Add,
 * Remove and Replace change an entry and then call ApplyStat, which pushes the new value into the
 * owner's vitals, movement, animator, attack, ammo, skill, gear and core systems. The damage and
 * critical methods read the same table to turn a base damage into a final one. FindValue falls
 * back to the stat data's default for stats not in the table. OnInit has to run first, since it
 * finds the owning Character and creates the table that Initialize then fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ObmeRix.Data;

namespace ObmeRix
{
    public class StatSystem : XBehaviour
    {
        /// <summary>
        /// Whatever the inspector sets here is replaced in OnInit by the first Character found
        /// among the parents. Most apply, logging and damage methods use it without a null check,
        /// so the component needs a Character above it.
        /// </summary>
        [SerializeField]
        private Character m_owner = default;

        /// <summary>
        /// Both log helpers send their message to AssetManager under the Stat category, so stat
        /// logs can be filtered as a group.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Stat, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Stat, format, args);
        }

        /// <summary>
        /// Replaces the dictionary with a new empty one, so any entries added before OnInit runs
        /// are dropped.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            // Looks up the owner from the hierarchy and overwrites the serialized reference.
            m_owner = ComponentEx.FindFirstParentCompnent<Character>(this);
            m_stats = new Dictionary<StatNames, CharacterStat>();
        }

        /// <summary>
        /// Only empties the table. It does not call ApplyStat, so the owner's systems keep their
        /// last applied values, while FindValue now returns data defaults.
        /// </summary>
        public void ResetValues()
        {
            m_stats.Clear();
        }

        /// <summary>
        /// Fills the table with every stat whose data is marked IsDefaultStat, starting it at the
        /// data default and applying it at once. Stats without data are logged and skipped. Calling
        /// it again without ResetValues logs a duplicate error for each default stat already
        /// present.
        /// </summary>
        public void Initialize()
        {
            var statNames = (StatNames[])Enum.GetValues(typeof(StatNames));
            // The loop runs to Length - 1, so the last declared StatNames value is never checked.
            // With five enum values, only indexes 0 to 3 are visited.
            for (int i = 0; i < statNames.Length - 1; i++)
            {
                StatData statData = JsonDataManager.FindStatDataClone(statNames[i]);
                if (statData == null)
                {
                    Log.Error("StatSystem::Initialize() stat data is null. {0}",
                        LogString.ToLogString(statNames[i]));
                    continue;
                }

                // Stats not marked as default get no entry here. Add or Replace creates them
                // later, on first use.
                if (!statData.IsDefaultStat)
                {
                    continue;
                }

                if (ContainsKey(statNames[i]))
                {
                    Log.Error("Failed to initialize stat. already added same stat. {0}",
                        LogString.ToLogString(statNames[i]));
                    continue;
                }

                // The new stat starts at the data default and is applied right away. ApplyStat
                // returns early if the owner is dead or despawned, so the stat is stored but not
                // pushed in that case.
                var characterStat = new CharacterStat(statNames[i], statData.DefaultValue);

                // 여기서 스탯 추가하고
                m_stats.Add(statNames[i], characterStat);

                // 반영하기
                ApplyStat(statNames[i]);
            }
        }

        /// <summary>
        /// Safe to call before the table exists or while it is empty. Every lookup in this class
        /// goes through it before indexing m_stats.
        /// </summary>
        public bool ContainsKey(StatNames statName)
        {
            if (m_stats == null || m_stats.Count == 0)
            {
                return false;
            }

            return m_stats.ContainsKey(statName);
        }

        /// <summary>
        /// A stat that is not in the table counts as default. A stat that is present compares its
        /// current value with the data default using Mathf.Approximately, so tiny float differences
        /// still count as default.
        /// </summary>
        public bool IsDefaultValue(StatNames statName)
        {
            if (ContainsKey(statName))
            {
                float value = FindValue(statName);

                StatData statData = JsonDataManager.FindStatDataClone(statName);
                return Mathf.Approximately(value, statData.DefaultValue);
            }

            return true;
        }

        /// <summary>
        /// If the stat is not in the table, an entry is first made from the data default. Then the
        /// modifier is added, the stat is applied and logged, and an event is sent so listeners can
        /// refresh.
        /// </summary>
        public void Add(StatNames statName, StatModifier modifier)
        {
            if (!ContainsKey(statName))
            {
                // 스탯 데이터 추가하기
                var statData = JsonDataManager.FindStatDataClone(statName);
                if (statData != null)
                {
                    m_stats.Add(statName, new CharacterStat(statName, statData.DefaultValue));
                }
                else
                {
                    Log.Error("스탯 데이터를 찾을 수 없습니다. {0}", LogString.ToLogString(statName));
                }
            }

            // Stat에 Modifier를 추가 하고
            m_stats[statName].AddModifier(modifier);

            // 스탯을 반영하고
            ApplyStat(statName);

            // Logs the final value after the modifier, as the stat's Value reports it.
            LogInfo("{0}, 스탯을 추가합니다. {1}, {2}",
                LogString.ToLogString(m_owner.Name),
                LogString.ToLogString(statName),
                StringGetter.ToSelectString(m_stats[statName].Value));

            // 플레이어 캐릭터 스탯 변경 이벤트 전송
            if (m_owner.Type == CharacterTypes.Player)
            {
                // The player event carries only the stat name, since there is a single player
                // character.
                GlobalEvent<StatNames>.Send(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, statName);
            }
            else
            {
                // Any owner that is not of type Player takes this branch. The event also carries
                // the owner's SID so listeners can tell which character changed.
                GlobalEvent<SID, StatNames>.Send(GlobalEventType.MONSTER_CHARACTER_STAT_ADDED, m_owner.SID, statName);
            }
        }

        /// <summary>
        /// Does nothing if the stat has no entry, and then sends no event. Removing a modifier
        /// keeps the entry in the table, so ContainsKey stays true and FindValue keeps reading the
        /// entry rather than the data default.
        /// </summary>
        public void Remove(StatNames statName, StatModifier modifier)
        {
            if (ContainsKey(statName))
            {
                m_stats[statName].RemoveModifier(modifier);


                ApplyStat(statName);

                LogInfo("{0}, 스탯을 삭제합니다. {1}, {2}",
                    LogString.ToLogString(m_owner.Name),
                    LogString.ToLogString(statName),
                    StringGetter.ToSelectString(m_stats[statName].Value));

                // 플레이어 캐릭터 스탯 변경 이벤트 전송
                if (m_owner.Type == CharacterTypes.Player)
                {
                    GlobalEvent<StatNames>.Send(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, statName);
                }
                else
                {
                    GlobalEvent<SID, StatNames>.Send(GlobalEventType.MONSTER_CHARACTER_STAT_REMOVED, m_owner.SID, statName);
                }

            }
        }

        /// <summary>
        /// Swaps one modifier for another and then applies the stat once, instead of running Remove
        /// and Add, which would apply twice and send two events. Removing a modifier never deletes
        /// the entry, so the creation branch below runs only when the stat was not in the table at
        /// all.
        /// </summary>
        public void Replace(StatNames statName, StatModifier modifier, StatModifier newModifier)
        {
            if (ContainsKey(statName))
            {
                m_stats[statName].RemoveModifier(modifier);
            }

            if (!ContainsKey(statName))
            {
                // 스탯 데이터 추가하기
                var statData = JsonDataManager.FindStatDataClone(statName);
                // Starts the new entry at the data default, as Add does, before the new modifier
                // goes on.
                m_stats.Add(statName, new CharacterStat(statName, statData.DefaultValue));
            }

            // Stat에 Modifier를 추가 하고
            m_stats[statName].AddModifier(newModifier);

            // 스탯을 설정하고
            ApplyStat(statName);

            LogInfo("{0}, 스탯을 설정합니다.  {1}, {2}",
                LogString.ToLogString(m_owner.Name),
                LogString.ToLogString(statName),
                StringGetter.ToSelectString(m_stats[statName].Value));

            // 스탯 변경 이벤트
            // 보여줄때도 필요함
            if (m_owner.Type == CharacterTypes.Player)
            {
                // Only player owners get this UPDATED event. A non-player owner gets no event from
                // Replace, unlike from Add and Remove.
                GlobalEvent<StatNames>.Send(GlobalEventType.PLAYER_CHARACTER_STAT_UPDATED, statName);
            }
        }

        /// <summary>
        /// Returns the live CharacterStat from the table, so callers see later modifier changes.
        /// Returns null when the stat has no entry.
        /// </summary>
        public CharacterStat Find(StatNames statName)
        {
            if (ContainsKey(statName))
            {
                return m_stats[statName];
            }

            return null;
        }

        /// <summary>
        /// Tries three sources in order: the entry's current Value, then the stat data's
        /// DefaultValue, then 0 if neither exists. This lets every formula below read stats that
        /// were never added and still get the configured default.
        /// </summary>
        public float FindValue(StatNames statName)
        {
            if (ContainsKey(statName))
            {
                return m_stats[statName].Value;
            }
            else
            {
                StatData statData = JsonDataManager.FindStatDataClone(statName);
                if (statData != null)
                {
                    return statData.DefaultValue;
                }
            }

            return 0;
        }

        /// <summary>
        /// Unlike the single-argument overload, this reads CalculateFinalValue(true) instead of
        /// Value. When the stat has no entry it returns the caller's fallback, not the data
        /// default.
        /// </summary>
        public float FindValue(StatNames statName, float defaultValue)
        {
            if (ContainsKey(statName))
            {
                return m_stats[statName].CalculateFinalValue(true);
            }

            return defaultValue;
        }

        /// <summary>
        /// Rounds up with CeilToInt, so 2.1 becomes 3 and -2.5 becomes -2. A missing stat gives 0
        /// here rather than the data default that FindValue would return.
        /// </summary>
        public int FindValueToInt(StatNames statName)
        {
            if (ContainsKey(statName))
            {
                return Mathf.CeilToInt(m_stats[statName].Value);
            }

            return 0;
        }

        /// <summary>
        /// Rounds the same way as the overload above, but returns the caller's fallback when the
        /// stat has no entry.
        /// </summary>
        public int FindValueToInt(StatNames statName, int defaultValue)
        {
            if (ContainsKey(statName))
            {
                return Mathf.CeilToInt(m_stats[statName].Value);
            }

            return defaultValue;
        }

        /// <summary>
        /// Sends one stat's current value to the system it affects. Add, Remove, Replace and
        /// Initialize all call it after changing the table. Stats with no case here, and the two
        /// parry stats, are stored but cause no side effect.
        /// </summary>
        public void ApplyStat(StatNames statName)
        {
            // 캐릭터가 껐다 켜질때 Update되지 않도록 처리함
            if (m_owner.IsDied || m_owner.IsDespawned)
            {
                // A change made while the owner is dead or despawned stays in the table. Its
                // effect reaches the owner's systems only when ApplyStat runs again for that stat.
                return;
            }

            switch (statName)
            {
                // Health stats also re-initialize attack damage, because MaxHealthAttackDamage
                // scales damage by max health. MaxPredation is included because it caps the
                // predation bonus in ApplyHealthStat.
                case StatNames.MaxHealth:
                case StatNames.FixedMaxHealth:
                case StatNames.ExtraFixedMaxHealth:
                case StatNames.MaxPredation:
                    ApplyHealthStat();
                    ApplyAttackDamage();
                    break;

                case StatNames.ReviveHealth:
                    ApplyReviveHealth();
                    break;

                case StatNames.BarrierByHealth:
                case StatNames.BarrierByMaxHealth:
                case StatNames.BarrierByMana:
                case StatNames.BarrierByMaxMana:
                case StatNames.FixedBarrier:
                    ApplyBarrierStat();
                    break;

                case StatNames.BarrierRecharge:
                    ApplyBarrierRechargeStat();
                    break;

                case StatNames.MaxMana:
                case StatNames.FixedMaxMana:
                    ApplyManaStat();
                    break;

                case StatNames.MoveSpeed:
                case StatNames.AdditionalMoveSpeed:
                    ApplyMoveSpeedStat();
                    break;

                // Damage stats do no math here. They only ask the attack system to re-initialize
                // its damage values. The formulas themselves are in the Apply*Damage(int) methods
                // further down.
                case StatNames.TotalDamage:
                case StatNames.FixedTotalDamage:
                case StatNames.AttackDamage:
                case StatNames.FixedAttackDamage:
                case StatNames.PowerAttackDamage:
                case StatNames.FixedPowerAttackDamage:
                case StatNames.SubWeaponDamage:
                case StatNames.FixedSubWeaponDamage:
                case StatNames.DashAttackDamage:
                case StatNames.FixedDashAttackDamage:
                case StatNames.EnhanceDamage:
                case StatNames.FixedEnhanceDamage:
                case StatNames.WeaponDamage:
                case StatNames.Weapon1Damage:
                case StatNames.Weapon2Damage:
                case StatNames.Weapon3Damage:
                case StatNames.FixedWeaponDamage:
                case StatNames.FixedWeapon1Damage:
                case StatNames.FixedWeapon2Damage:
                case StatNames.FixedWeapon3Damage:
                case StatNames.ChargeDamage:
                case StatNames.FixedChargeDamage:
                case StatNames.ProjectileDamage:
                case StatNames.FixedProjectileDamage:
                case StatNames.MaxHealthAttackDamage:
                    ApplyAttackDamage();
                    break;

                case StatNames.SkillDamage:
                case StatNames.FixedSkillDamage:
                    ApplyAttackDamage();
                    break;

                // 공격속도
                case StatNames.AttackSpeed:
                    ApplyAttackSpeedStat();
                    break;

                // 차징 시간
                case StatNames.ChargeDuration:
                    ApplyChargeDuration();
                    break;

                // 드레인
                case StatNames.HealthSteal:
                    ApplyHealthStealStat();
                    break;

                case StatNames.ManaSteal:
                    ApplyManaStealStat();
                    break;

                case StatNames.GemSteal:
                    ApplyGemStealStat();
                    break;

                // 쿨다운
                // 쿨감 (추가되거나 삭제될때 갱신됨)
                case StatNames.AttackCooldownReduction:
                    // The attack entity reads the cooldown stat again by itself, so no value is
                    // passed.
                    ApplyCooldownReduction(CharacterAttackTypes.Attack);
                    break;

                case StatNames.SkillCooldownReduction:
                case StatNames.FixedSkillCooldownReduction:
                    ApplyCooldownReduction(CharacterAttackTypes.Skill);
                    break;

                case StatNames.SubWeaponCooldownReduction:
                    ApplyCooldownReduction(CharacterAttackTypes.SubWeapon);
                    break;

                case StatNames.HyperCoreCooldownReduction:
                    // Hyper core and active gear take the reduction value directly, instead of
                    // reading it back from this table.
                    ApplyHyperCoreCooldownReduction(FindValue(statName));
                    break;

                case StatNames.ActiveGearCooldownReduction:
                    ApplyActiveGearCooldownReduction(FindValue(statName));
                    break;

                case StatNames.ReloadDurationReduction:
                    ApplyReloadDurationReduction();
                    break;

                // 쿨감 1회용
                case StatNames.AttackCooldownReductionOnce:
                // One-shot reductions cut the current cooldown once, at the moment the stat is
                // applied. Re-applying the same value cuts it again.
                case StatNames.SkillCooldownReductionOnce:
                case StatNames.SubWeaponCooldownReductionOnce:
                case StatNames.FixedSkillCooldownReductionOnce:
                case StatNames.HyperCoreCooldownReductionOnce:
                case StatNames.ActiveGearCooldownReductionOnce:
                    ApplyCooldownReductionOnce(statName);
                    break;

                // 투사체
                case StatNames.ChainRakeTimes:
                    // Projectile stats do not touch the owner. They broadcast the hitmark name,
                    // and listeners re-read the stat.
                    GlobalEvent<HitmarkNames>.Send(GlobalEventType.PROJECTILE_STAT_TIMES_UPDATE, HitmarkNames.ChainRakeFire);
                    break;

                case StatNames.ChainRakeCountAtTime:
                    GlobalEvent<HitmarkNames>.Send(GlobalEventType.PROJECTILE_STAT_COUNT_AT_TIME_UPDATE, HitmarkNames.ChainRakeFire);
                    break;

                case StatNames.SpinBladeCountAtTime:
                    GlobalEvent<HitmarkNames>.Send(GlobalEventType.PROJECTILE_STAT_COUNT_AT_TIME_UPDATE, HitmarkNames.SpinBladeFire);
                    break;

                case StatNames.AdditionalSkillProjectileTimes:
                    ApplyAdditionalSkillProjectileTimes();
                    break;

                case StatNames.AdditionalFireAmmo:
                    ApplyAdditionalFireAmmo();
                    break;

                case StatNames.AdditionalAttackCount:
                    ApplyAttackCountStat();
                    break;

                case StatNames.AdditionalDashCount:
                    ApplyDashCountStat();
                    break;

                case StatNames.SkillMaxCharge:
                    ApplySkillMaxCharge();
                    break;

                // Parrying and ParryingStun change nothing when applied.
                case StatNames.Parrying:
                    break;

                case StatNames.ParryingStun:
                    break;

            }
        }

        // HP
        private void ApplyHealthStat()
        {
            // Each guard returns quietly, so a character missing data, vitals or a health bar
            // keeps its old max health.
            if (m_owner == null)
            {
                return;
            }

            if (m_owner.DataCharacter == null)
            {
                return;
            }

            if (m_owner.MyVital == null)
            {
                return;
            }

            if (m_owner.MyVital.health == null)
            {
                return;
            }

            // Predation adds max health per elite killed in the run, capped by MaxPredation, and
            // counts as fixed max health. For example, predation 5 with 4 elites killed gives 20,
            // which a cap of 15 lowers to 15. The bonus is 0 when predation is not positive.
            float extraMaxHealth = FindValue(StatNames.Predation);
            if (extraMaxHealth > 0)
            {
                float maxPredation = FindValue(StatNames.MaxPredation);
                extraMaxHealth *= GameApp.data.result.NumberOfEliteKilled;
                extraMaxHealth = Mathf.Min(extraMaxHealth, maxPredation);
            }

            float statMaxHealth = FindValue(StatNames.MaxHealth);
            float statFixedMaxHealth = FindValue(StatNames.FixedMaxHealth) + extraMaxHealth;
            float statExtraFixedMaxHealth = FindValue(StatNames.ExtraFixedMaxHealth);

            // Math
            float healthValue = ((m_owner.DataCharacter.HP + statFixedMaxHealth) * statMaxHealth) + statExtraFixedMaxHealth;

            // Max health is ((base HP + fixed) * MaxHealth rate) + extra fixed, rounded to the
            // nearest integer. For example, HP 100, fixed 20, rate 1.5 and extra 10 give 120 * 1.5
            // + 10 = 190. The bar is refreshed so the new maximum shows at once.
            m_owner.MyVital.health.SetMaxValue(Mathf.RoundToInt(healthValue), false);
            m_owner.MyVital.health.RefreshProgressBar();
        }

        // HP 보호막
        private void ApplyBarrierStat()
        {
            // Unlike the health and mana methods, this does not check m_owner or DataCharacter for
            // null.
            if (m_owner.MyVital == null)
            {
                return;
            }

            if (m_owner.MyVital.barrier == null)
            {
                return;
            }

            Barrier barrierBar = m_owner.MyVital.barrier;

            // Each source is rounded up on its own before the sum, so small rates still add at
            // least 1. For example, current health 73 with rate 0.1 gives 7.3, which becomes 8.
            // FixedBarrier is rounded up in the same way through FindValueToInt.
            int barrierHealth = Mathf.CeilToInt(m_owner.MyVital.CurrentHealth * FindValue(StatNames.BarrierByHealth));
            barrierHealth += Mathf.CeilToInt(m_owner.MyVital.MaxHealth * FindValue(StatNames.BarrierByMaxHealth));
            barrierHealth += Mathf.CeilToInt(m_owner.MyVital.CurrentMana * FindValue(StatNames.BarrierByMana));
            barrierHealth += Mathf.CeilToInt(m_owner.MyVital.MaxMana * FindValue(StatNames.BarrierByMaxMana));
            barrierHealth += FindValueToInt(StatNames.FixedBarrier);

            // 보호막 최대치 설정
            barrierBar.SetMaxValue(barrierHealth, false);

            // A total of zero despawns the barrier bar. Any other total spawns it and refreshes it
            // to show the new maximum.
            if (barrierHealth != 0)
            {
                barrierBar.SpawnProgressBar();
                barrierBar.RefreshProgressBar();
            }
            else
            {
                barrierBar.DespawnProgressBar();
            }
        }

        // HP 보호막 충전
        private void ApplyBarrierRechargeStat()
        {
            // Recharges only when the rate is not near zero and the barrier's TryRecharge agrees.
            // The amount is max health times the rate, rounded up: 200 * 0.15 gives 30.
            float barrierRecharge = FindValue(StatNames.BarrierRecharge);
            if (!Mathf.Approximately(0, barrierRecharge) && m_owner.MyVital.barrier.TryRecharge())
            {
                float value = m_owner.MyVital.MaxHealth * barrierRecharge;
                m_owner.MyVital.barrier.Recharge(Mathf.CeilToInt(value));
            }
        }

        // MP
        private void ApplyManaStat()
        {
            // The guards follow ApplyHealthStat's. Mana, unlike health, does not refresh its
            // progress bar after the maximum changes.
            if (m_owner == null)
            {
                return;
            }

            if (m_owner.DataCharacter == null)
            {
                return;
            }

            if (m_owner.MyVital == null)
            {
                return;
            }

            if (m_owner.MyVital.mana == null)
            {
                return;
            }

            float statMaxMana = FindValue(StatNames.MaxMana);
            float statFixedMaxMana = FindValue(StatNames.FixedMaxMana);

            // Max mana is (base MP + fixed) * MaxMana rate, rounded to the nearest integer. For
            // example, MP 50, fixed 10 and rate 1.2 give 72.
            float manaValue = (m_owner.DataCharacter.MP + statFixedMaxMana) * statMaxMana;

            // MP 게이지 Max 값 설정하기
            m_owner.MyVital.mana.SetMaxValue(Mathf.RoundToInt(manaValue), false);
        }

        // 이동 속도
        private void ApplyMoveSpeedStat()
        {
            // Speed is (data speed + additional flat speed) * rate. For example, 5, 1 and 1.2 give
            // 7.2. The rate is clamped at 0, so a negative total gives speed 0 instead of
            // reversing movement. The animator still gets the unclamped rate.
            float baseSpeed = m_owner.DataCharacter.MoveSpeed;

            float increaseRate = FindValue(StatNames.MoveSpeed);
            float increaseValueRate = Mathf.Max(increaseRate, 0f);

            float fixedValue = FindValue(StatNames.AdditionalMoveSpeed);

            float moveSpeed = (baseSpeed + fixedValue) * increaseValueRate;

            if (m_owner.physicsController != null)
            {
                m_owner.physicsController.ApplyCharacterMoveData(moveSpeed);
                // Jump settings are re-sent from the character data each time, together with the
                // new move speed.
                m_owner.physicsController.ApplyMoveDataToJumpInfo(m_owner.DataCharacter.JumpMinHeight, m_owner.DataCharacter.JumpMaxHeight, m_owner.DataCharacter.TimeToJumpApex);
            }

            if (m_owner.characterAnimator != null)
            {
                m_owner.characterAnimator.UpdateAnimatorMoveSpeedParameter(increaseRate);
            }
        }

        /// <summary>
        /// Attack speed only affects the animator parameter. It changes no cooldown or damage
        /// value.
        /// </summary>
        private void ApplyAttackSpeedStat()
        {
            if (m_owner.characterAnimator != null)
            {
                var attackSpeedStat = FindValue(StatNames.AttackSpeed);
                m_owner.characterAnimator.UpdateAnimatorAttackSpeedParameter(attackSpeedStat);
            }
        }

        // ChargeDuration
        private void ApplyChargeDuration()
        {
            // The same extra charge duration goes to both the charge system and the current weapon
            // entity, when each exists.
            if (m_owner != null)
            {
                float additionalValue = FindValue(StatNames.ChargeDuration);
                if (m_owner.chargeSystem != null)
                {
                    m_owner.chargeSystem.SetAdditionalMaxValue(additionalValue);
                }

                if (m_owner.attackSystem != null && m_owner.attackSystem.WeaponEntity != null)
                {
                    m_owner.attackSystem.WeaponEntity.SetAdditionalMaxValue(additionalValue);
                }
            }
        }

        /// <summary>
        /// Only a skill that is a projectile entity reacts. ExternSetAddtionalTimes takes no value
        /// and reads the count on its own.
        /// </summary>
        private void ApplyAdditionalSkillProjectileTimes()
        {
            if (m_owner != null && m_owner.attackSystem != null)
            {
                AttackEntity attackEntity = m_owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill);
                if (attackEntity != null && attackEntity is AttackProjectileEntity)
                {
                    (attackEntity as AttackProjectileEntity).ExternSetAddtionalTimes();
                }
            }
        }

        /// <summary>
        /// Adds the stat's current total, rounded up, to the loaded ammo for normal attacks.
        /// </summary>
        private void ApplyAdditionalFireAmmo()
        {
            if (m_owner.ammoSystem != null)
            {
                var additionalValue = FindValueToInt(StatNames.AdditionalFireAmmo);
                m_owner.ammoSystem.AddLoadedAmmos(CharacterAttackTypes.Attack, additionalValue);
            }
        }

        private void ApplyAttackCountStat()
        {
            if (m_owner.attackSystem != null)
            {
                m_owner.attackSystem.RefreshMaxAttackOrder();
            }
        }

        /// <summary>
        /// Adds dash ammo only when the rounded-up total is positive. A zero or negative total is
        /// ignored.
        /// </summary>
        private void ApplyDashCountStat()
        {
            if (m_owner.ammoSystem != null)
            {
                var additionalValue = FindValueToInt(StatNames.AdditionalDashCount);
                if(additionalValue > 0)
                {
                    m_owner.ammoSystem.AddLoadedAmmos(CharacterAttackTypes.DashAttack, additionalValue);
                }
            }
        }

        /// <summary>
        /// Takes no stat values. It asks the attack system to rebuild its damage values, which is
        /// where the damage formulas below get used.
        /// </summary>
        private void ApplyAttackDamage()
        {
            if (m_owner != null && m_owner.attackSystem != null)
            {
                m_owner.attackSystem.InitializeDamageValue();
            }
        }

        // 소생 기본 체력 회복 비율
        private void ApplyReviveHealth()
        {
            // Writes to global character data, not to the owner, so whichever character applies
            // ReviveHealth sets the shared revive ratio.
            float healthRate = FindValue(StatNames.ReviveHealth);
            GameApp.data.character.SetReviveHealth(healthRate);
        }

        /// <summary>
        /// Passes the raw float, unrounded, as extra maximum skill charges.
        /// </summary>
        private void ApplySkillMaxCharge()
        {
            if (m_owner.skillSystem != null)
            {
                var additionalCharge = FindValue(StatNames.SkillMaxCharge);
                m_owner.skillSystem.SetAdditionalMaxCharge(additionalCharge);
            }
        }

        // 드레인 - 체력
        private void ApplyHealthStealStat()
        {
            // Steal stats act once, when applied: the rounded-up value heals the owner at that
            // moment. A total of zero does nothing.
            int amount = FindValueToInt(StatNames.HealthSteal);
            if (amount != 0)
            {
                m_owner.MyVital.HealHealth(amount);
            }
        }

        // 드레인 - 마나
        private void ApplyManaStealStat()
        {
            int amount = FindValueToInt(StatNames.ManaSteal);
            if (amount != 0)
            {
                m_owner.MyVital.RecoveryMana(amount);
            }
        }

        // 드레인 - 젬
        private void ApplyGemStealStat()
        {
            // Gem steal adds the amount to the shared currency and shows a floating currency text
            // at this component's transform.
            int amount = FindValueToInt(StatNames.GemSteal);
            if (amount != 0)
            {
                GameApp.data.currency.Add(CurrencyNames.Gem, amount);
                XFloatyTextManager.Instance.SpawnCurrency(transform, amount, CurrencyNames.Gem);
            }
        }

        // 스킬 쿨다운 감소
        private void ApplyCooldownReduction(CharacterAttackTypes attackType)
        {
            // The entity recomputes its cooldown from the stats itself. Attack types with no
            // entity are skipped.
            AttackEntity attackEntity = m_owner.attackSystem.GetAttackEntity(attackType);
            if (attackEntity != null)
            {
                attackEntity.ApplyCooldownStat();
            }
        }

        private void ApplyHyperCoreCooldownReduction(float cooldownReduction)
        {
            m_owner.coreSystem.SetHyperCoreCooldownReduction(cooldownReduction);
        }

        private void ApplyActiveGearCooldownReduction(float cooldownReduction)
        {
            m_owner.gearSystem.SetCooldownReduction(cooldownReduction);
        }

        // 재장전 시간 감소
        private void ApplyReloadDurationReduction()
        {
            // Only the normal attack's ammo reload gets the reduction.
            float reduction = FindValue(StatNames.ReloadDurationReduction);
            m_owner.ammoSystem.SetReloadDurationReduction(CharacterAttackTypes.Attack, reduction);
        }

        // 스킬 쿨다운 감소 1회용
        private void ApplyCooldownReductionOnce(StatNames statName)
        {
            // A value near zero returns before any cooldown is touched, so removing the last
            // one-shot modifier causes no reduction.
            float ratio = FindValue(statName);
            if (Mathf.Approximately(0f, ratio))
            {
                return;
            }

            switch (statName)
            {
                // Attack, skill and sub-weapon use the entity's ReduceCooldown with the ratio.
                case StatNames.AttackCooldownReductionOnce:
                    m_owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Attack).
                        ReduceCooldown(ratio);
                    break;

                case StatNames.SkillCooldownReductionOnce:
                    m_owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill).
                        ReduceCooldown(ratio);
                    break;
                // The fixed variant calls ReduceFixedCooldown on the skill entity with the same
                // value.
                case StatNames.FixedSkillCooldownReductionOnce:
                    m_owner.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill).
                        ReduceFixedCooldown(ratio);
                    break;

                case StatNames.SubWeaponCooldownReductionOnce:
                    m_owner.attackSystem.GetAttackEntity(CharacterAttackTypes.SubWeapon).
                        ReduceCooldown(ratio);
                    break;

                case StatNames.ActiveGearCooldownReductionOnce:
                    m_owner.gearSystem.ActiveGearEntity.
                        ReduceCooldown(ratio);
                    break;

                case StatNames.HyperCoreCooldownReductionOnce:
                    m_owner.coreSystem.ReduceHyperCoreCooldown(ratio);
                    break;
            }
        }



        // fixed 무기별 데미지
        private float GetFixedWeaponAttackDamage()
        {
            // Flat per-weapon-group damage applies only to the player. Weapons are sorted into
            // three groups, each read from its own Fixed WeaponN stat. A weapon in none of the
            // groups gets 0.
            if (m_owner is not PlayerCharacter)
            {
                return 0;
            }

            switch (GameApp.data.weapon.CurrentWeaponName)
            {
                // 베기
                case WeaponNames.Chainsaw:
                case WeaponNames.Katana:
                case WeaponNames.ChainSickle:
                case WeaponNames.JettWeapon1:
                    return FindValue(StatNames.FixedWeapon1Damage);

                // 찌르기
                case WeaponNames.Axe:
                case WeaponNames.Bow:
                case WeaponNames.JennyWeapon2:
                case WeaponNames.JettWeapon2:
                    return FindValue(StatNames.FixedWeapon2Damage);

                // 타격
                case WeaponNames.Gun:
                case WeaponNames.Spear:
                case WeaponNames.JennyWeapon3:
                case WeaponNames.JettWeapon3:
                    return FindValue(StatNames.FixedWeapon3Damage);
            }

            return 0;
        }

        // % 무기별 데미지
        private float GetWeaponAttackDamage()
        {
            // The multiplier counterpart of the flat version above, with the same three groups,
            // read from the WeaponN stats. Non-players and ungrouped weapons get 0.
            if (m_owner is not PlayerCharacter)
            {
                return 0;
            }

            switch (GameApp.data.weapon.CurrentWeaponName)
            {
                // 베기
                case WeaponNames.Chainsaw:
                case WeaponNames.Katana:
                case WeaponNames.ChainSickle:
                case WeaponNames.JettWeapon1:
                    return FindValue(StatNames.Weapon1Damage);

                // 찌르기
                case WeaponNames.Axe:
                case WeaponNames.Bow:
                case WeaponNames.JennyWeapon2:
                case WeaponNames.JettWeapon2:
                    return FindValue(StatNames.Weapon2Damage);

                // 타격
                case WeaponNames.Gun:
                case WeaponNames.Spear:
                case WeaponNames.JennyWeapon3:
                case WeaponNames.JettWeapon3:
                    return FindValue(StatNames.Weapon3Damage);
            }

            return 0;
        }

        // TotalDamage + TotalDamageByIgnitionCore
        private float GetTotalDamage()
        {
            // Adds a per-core bonus for each Ignition core owned, but only when the bonus stat is
            // in the table. For example, TotalDamage 1.0 plus 0.05 for each of 3 cores gives 1.15.
            float totalDamage = FindValue(StatNames.TotalDamage);
            if (ContainsKey(StatNames.TotalDamageByIgnitionCore))
            {
                XCore[] ignitionCores = GameApp.data.core.FindCoresByType(CoreTypes.Ignition);
                if (ignitionCores != null)
                {
                    totalDamage += (FindValue(StatNames.TotalDamageByIgnitionCore) * ignitionCores.Length);
                }
            }

            return totalDamage;
        }

        // 일반 공격 데미지
        public int ApplyAttackDamage(int damageValue)
        {

            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedAttackDamage) +
                FindValue(StatNames.FixedWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);
            // The flat part is the sum of general, weapon, total and weapon-group fixed damage,
            // plus max health times MaxHealthAttackDamage.
            additional += GetFixedWeaponAttackDamage();
            additional += (m_owner.MyVital.MaxHealth * FindValue(StatNames.MaxHealthAttackDamage));

            // 증폭 데미지
            // 무기 종류별 공격력이 증폭되도록 수정됨
            float multiple = FindValue(StatNames.AttackDamage) +
                FindValue(StatNames.WeaponDamage) +
                GetTotalDamage();
            // The multiplier is the sum of attack, weapon, total and weapon-group rates. They are
            // added together, not multiplied with each other.
            multiple += GetWeaponAttackDamage();

            // Flat damage is added before the multiplier. Each is used only when positive, so a
            // total of zero or below leaves damage as it is instead of zeroing it. For example,
            // base 100, flat 20 and multiplier 1.5 give 180.
            float finalDamage = damageValue;
            if (additional > 0)
            {
                finalDamage += additional;
            }

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 강한 공격 데미지
        public int ApplyPowerAttackDamage(int damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedAttackDamage) +
                FindValue(StatNames.FixedWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);
            // The power attack uses the normal attack's formula, plus its own flat and rate stats.
            additional += GetFixedWeaponAttackDamage();
            additional += FindValue(StatNames.FixedPowerAttackDamage);
            additional += (m_owner.MyVital.MaxHealth * FindValue(StatNames.MaxHealthAttackDamage));

            // 증폭 데미지
            // 무기 종류별 공격력이 증폭되도록 수정됨
            float multiple = FindValue(StatNames.AttackDamage) +
                FindValue(StatNames.WeaponDamage) +
                GetTotalDamage();
            multiple += GetWeaponAttackDamage();
            multiple += FindValue(StatNames.PowerAttackDamage);

            // As with the normal attack, only positive flat and multiplier totals are applied,
            // then the result is rounded to the nearest integer.
            float finalDamage = damageValue;
            if (additional > 0)
            {
                finalDamage += additional;
            }

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 발사체 데미지
        public int ApplyProjectileDamage(int damageValue)
        {
            // Projectile damage uses only the two projectile stats, with no total or weapon stats.
            float additional = FindValue(StatNames.FixedProjectileDamage);
            float multiple = FindValue(StatNames.ProjectileDamage);

            float finalDamage = damageValue;
            if (additional > 0)
            {
                finalDamage += additional;
            }

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 차지 공격 데미지
        public int ApplyChargeAttackDamage(float damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedChargeDamage) +
                FindValue(StatNames.FixedChargeAttackDamage) +
                FindValue(StatNames.FixedWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);

            // 증폭 데미지
            float multiple = FindValue(StatNames.ChargeDamage) +
                FindValue(StatNames.ChargeAttackDamage) +
                FindValue(StatNames.WeaponDamage) +
                GetTotalDamage();

            // Charge damage takes a float base and adds the flat total even when it is negative,
            // unlike the normal and power attacks. Only the multiplier is checked for being
            // positive.
            float finalDamage = damageValue + additional;

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // Fire by 차지 공격 데미지
        public int ApplyChargeFireDamage(float damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedChargeDamage) +
                FindValue(StatNames.FixedChargeFireDamage) +
                FindValue(StatNames.FixedWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);

            // 증폭 데미지
            float multiple = FindValue(StatNames.ChargeDamage) +
                FindValue(StatNames.ChargeFireDamage) +
                FindValue(StatNames.WeaponDamage) +
                GetTotalDamage();

            // Works like charge attack damage, with FixedChargeFireDamage and ChargeFireDamage in
            // place of the charge attack stats.
            float finalDamage = damageValue + additional;

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 스킬 데미지
        public int ApplySkillDamage(int damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedSkillDamage) +
                FindValue(StatNames.FixedWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);

            // 증폭 데미지
            float multiple = FindValue(StatNames.SkillDamage) +
                FindValue(StatNames.WeaponDamage) +
                GetTotalDamage();

            // Skill damage includes weapon and total stats but not the weapon-group ones. The flat
            // total is always added.
            float finalDamage = damageValue + additional;

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 보조무기 데미지
        public int ApplySubWeaponDamage(int damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedSubWeaponDamage) +
                FindValue(StatNames.FixedTotalDamage);

            // 증폭 데미지
            float multiple = FindValue(StatNames.SubWeaponDamage) +
                GetTotalDamage();

            // Sub-weapon damage uses only its own stats and the total stats, with no weapon stats.
            float finalDamage = damageValue + additional;

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 대시 공격 데미지
        public int ApplyDashAttackDamage(int damageValue)
        {
            // 추가 고정 데미지
            float additional = FindValue(StatNames.FixedDashAttackDamage) +
                FindValue(StatNames.FixedTotalDamage);

            // 증폭 데미지
            float multiple = FindValue(StatNames.DashAttackDamage) +
                GetTotalDamage();

            // Dash damage follows the sub-weapon shape, with the dash stats in place of the
            // sub-weapon ones.
            float finalDamage = damageValue + additional;

            if (multiple > 0)
            {
                finalDamage *= multiple;
            }

            return Mathf.RoundToInt(finalDamage);
        }

        // 무기별 치명타 확률
        private float GetCriticalWeaponAttackRate()
        {
            // Only the player has a weapon critical chance: its group's chance plus the general
            // weapon chance. Weapons outside the groups get just the general chance.
            if (m_owner is PlayerCharacter)
            {
                float weaponRate = 0f;
                switch (GameApp.data.weapon.CurrentWeaponName)
                {
                    case WeaponNames.Chainsaw:
                    case WeaponNames.Katana:
                    case WeaponNames.ChainSickle:
                    case WeaponNames.JettWeapon1:
                        weaponRate = FindValue(StatNames.CriticalWeapon1AttackChance);
                        break;
                    case WeaponNames.Axe:
                    case WeaponNames.Bow:
                    case WeaponNames.JennyWeapon2:
                    case WeaponNames.JettWeapon2:
                        weaponRate = FindValue(StatNames.CriticalWeapon2AttackChance);
                        break;
                    case WeaponNames.Gun:
                    case WeaponNames.Spear:
                    case WeaponNames.JennyWeapon3:
                    case WeaponNames.JettWeapon3:
                        weaponRate = FindValue(StatNames.CriticalWeapon3AttackChance);
                        break;
                }

                return weaponRate + FindValue(StatNames.CriticalWeaponAttackChance);
            }

            return 0;
        }

        // 공격 치명타 확률
        public float GetCriticalChance(AttackMethods method, bool isPowerAttack)
        {
            // The result is the chance for all attacks plus at most one category chance, picked by
            // the first matching check. Power and weapon chances are added only when positive. For
            // example, 0.05 total, 0.1 attack and 0.05 power give 0.2.
            float criticalChance = FindValue(StatNames.CriticalTotalChance);
            float additionalChance = 0;

            if (criticalChance > 0)
            {
                LogInfo("모든 공격 치명타 확률: {0}", LogString.ToStatString(criticalChance));
            }

            // The category checks are exclusive, so a method matching several checks takes only
            // the first one's chance. That category chance is used even when negative.
            if (XAttackComparer.IsAttack(method))
            {
                additionalChance = FindValue(StatNames.CriticalAttackChance);
                if (additionalChance > 0)
                {
                    LogInfo("일반 공격 치명타 확률: {0}", LogString.ToStatString(additionalChance));
                }
            }
            else if (XAttackComparer.IsSkill(method))
            {
                additionalChance = FindValue(StatNames.CriticalSkillChance);
                if (additionalChance > 0)
                {
                    LogInfo("스킬 치명타 확률: {0}", LogString.ToStatString(additionalChance));
                }
            }
            else if (XAttackComparer.IsSubWeapon(method))
            {
                additionalChance = FindValue(StatNames.CriticalSubWeaponChance);
                if (additionalChance > 0)
                {
                    LogInfo("보조무기 치명타 확률: {0}", LogString.ToStatString(additionalChance));
                }
            }
            else if (XAttackComparer.IsDash(method))
            {
                additionalChance = FindValue(StatNames.CriticalDashChance);
                if (additionalChance > 0)
                {
                    LogInfo("대시 치명타 확률: {0}", LogString.ToStatString(additionalChance));
                }
            }


            if (isPowerAttack)
            {
                float powerRate = FindValue(StatNames.CriticalPowerAttackChance);
                if (powerRate > 0)
                {
                    LogInfo("강한 공격 치명타 확률: {0}", LogString.ToStatString(powerRate));
                    additionalChance += powerRate;
                }
            }

            // Weapon attacks also get the weapon-group critical chance, which is 0 for non-player
            // owners.
            if (XAttackComparer.IsWeaponAttack(method))
            {
                var weaponRate = GetCriticalWeaponAttackRate();
                if (weaponRate > 0)
                {
                    LogInfo("무기 치명타 확률: {0}", LogString.ToStatString(weaponRate));
                    additionalChance += weaponRate;
                }
            }

            return criticalChance + additionalChance;
        }

        // 마나 치명타 확률
        public float GetCriticalChanceByMana()
        {
            // 마나가 없으면 확률이 적용되지 않도록 변경됨
            if (Mathf.Approximately(0, m_owner.MyVital.ManaRate))
            {
                // A near-empty mana bar and a zero per-point chance or threshold all return 0
                // before any division.
                return 0;
            }

            float criticalPerManaPoint = FindValue(StatNames.CriticalChanceByMana);
            if (Mathf.Approximately(0, criticalPerManaPoint))
            {
                return 0;
            }

            float manaRateRequiredPerPoint = FindValue(StatNames.CriticalChanceByManaRate);
            if (Mathf.Approximately(0, manaRateRequiredPerPoint))
            {
                return 0;
            }

            // Both rates become whole percents, and integer division counts the full steps. For
            // example, mana 0.75 gives 75 and a step of 0.2 gives 20, so 75 / 20 = 3 points, and a
            // per-point chance of 0.02 gives 0.06.
            int manaRateByPercent = Mathf.FloorToInt(m_owner.MyVital.ManaRate * 100f);
            int manaRateRequiredPerPointByPercent = Mathf.FloorToInt(manaRateRequiredPerPoint * 100f);

            float manaRatePoint = Mathf.FloorToInt(manaRateByPercent / manaRateRequiredPerPointByPercent);

            return criticalPerManaPoint * manaRatePoint;
        }

        // 빙결 치명타 확률
        public float GetCriticalChanceFrozen(Character attacker)
        {
            // m_owner is the target here. The chance comes from the attacker's stats when the
            // target has Frozen or Frozen100. Having both still counts the chance only once.
            float result = 0;
            if (m_owner.buffSystem.ContainsKey(BuffNames.Frozen))
            {
                result += attacker.statSystem.FindValue(StatNames.CriticalFrozenChance);
            }
            else if (m_owner.buffSystem.ContainsKey(BuffNames.Frozen100))
            {
                result += attacker.statSystem.FindValue(StatNames.CriticalFrozenChance);
            }

            return result;
        }

        // 빙결 치명타 추가 대미지
        public float GetCriticalAdditionalDamage(Character attacker)
        {
            // Same rule as the frozen chance, returning the attacker's CriticalFrozenDamage
            // instead.
            float result = 0;

            if (m_owner.buffSystem.ContainsKey(BuffNames.Frozen))
            {
                result += attacker.statSystem.FindValue(StatNames.CriticalFrozenDamage);
            }
            else if (m_owner.buffSystem.ContainsKey(BuffNames.Frozen100))
            {
                result += attacker.statSystem.FindValue(StatNames.CriticalFrozenDamage);
            }

            return result;
        }

        // 치명타 피해
        public float CalculateCritialDamage(AttackMethods method)
        {
            // The base is critical damage for all attacks. Each method group adds only its
            // positive extras, and methods outside these groups get only the base.
            float criticalValue = FindValue(StatNames.CriticalTotalDamage);
            if (criticalValue > 0)
            {
                LogInfo("모든 공격 치명타 피해: {0}", LogString.ToStatString(criticalValue));
            }

            switch (method)
            {
                // Normal, charge and their projectile forms add both weapon and attack critical
                // damage.
                case AttackMethods.NormalAttack:
                case AttackMethods.ChargeAttack:
                case AttackMethods.ProjectileNormal:
                case AttackMethods.ProjectileCharge:
                    float weaponCritialValue = FindValue(StatNames.CriticalWeaponDamage);
                    float additionalCritialValue_1 = FindValue(StatNames.CriticalAttackDamage);

                    if (weaponCritialValue > 0)
                    {
                        LogInfo("무기 공격 치명타 피해: {0}", LogString.ToStatString(weaponCritialValue));
                        criticalValue += weaponCritialValue;
                    }
                    if (additionalCritialValue_1 > 0)
                    {
                        LogInfo("일반 공격 치명타 피해: {0}", LogString.ToStatString(additionalCritialValue_1));
                        criticalValue += additionalCritialValue_1;
                    }
                    break;

                case AttackMethods.SkillAttack:
                case AttackMethods.ProjectileSkill:
                    float weaponCritialValue2 = FindValue(StatNames.CriticalWeaponDamage);
                    float additionalCritialValue_2 = FindValue(StatNames.CriticalSkillDamage);

                    if (weaponCritialValue2 > 0)
                    {
                        LogInfo("무기 공격 치명타 피해: {0}", LogString.ToStatString(weaponCritialValue2));
                        criticalValue += weaponCritialValue2;
                    }
                    if (additionalCritialValue_2 > 0)
                    {
                        LogInfo("스킬 공격 치명타 피해: {0}", LogString.ToStatString(additionalCritialValue_2));
                        criticalValue += additionalCritialValue_2;
                    }
                    break;

                // Sub-weapon and dash attacks get no weapon critical damage, only their own stat.
                case AttackMethods.SubWeaponAttack:
                case AttackMethods.ProjectileSubWeapon:
                    float additionalCritialValue_3 = FindValue(StatNames.CriticalSubWeaponDamage);

                    if (additionalCritialValue_3 > 0)
                    {
                        LogInfo("보조무기 공격 치명타 피해: {0}", LogString.ToStatString(additionalCritialValue_3));
                        criticalValue += additionalCritialValue_3;
                    }
                    break;

                case AttackMethods.DashAttack:
                case AttackMethods.ProjectileDash:
                    float additionalCritialValue_4 = FindValue(StatNames.CriticalDashDamage);

                    if (additionalCritialValue_4 > 0)
                    {
                        LogInfo("대시 공격 치명타 피해: {0}", LogString.ToStatString(additionalCritialValue_4));
                        criticalValue += additionalCritialValue_4;
                    }
                    break;
            }

            return criticalValue;
        }

        // 캐릭터에게 공격이 회피 되었는지 검사
        public bool TryDodge()
        {
            // Rolls Random.value against the dodge value, so 0.25 dodges about one hit in four. A
            // stat with no entry never dodges, even if its data default is nonzero. A success
            // shows a floating immune text.
            if (ContainsKey(StatNames.Dodge))
            {
                float value = FindValue(StatNames.Dodge);
                if (UnityEngine.Random.value < value)
                {
                    m_owner.SpawnFloatyImmuneText(
                        StringGetter.GetStateName(StateNames.Dodge));
                    return true;
                }
            }

            return false;
        }

        // 캐릭터에게 공격이 회피(은신) 되었는지 검사
        public bool TryEvasion()
        {
            // Works like TryDodge, but with the Evasion stat and its own floating text.
            if (ContainsKey(StatNames.Evasion))
            {
                float value = FindValue(StatNames.Evasion);
                if (UnityEngine.Random.value < value)
                {
                    m_owner.SpawnFloatyImmuneText(
                        StringGetter.GetStateName(StateNames.Evasion));
                    return true;
                }

            }

            return false;
        }

        // ----------------------------------------------------------------------------------------

        private Dictionary<StatNames, CharacterStat> m_stats = new Dictionary<StatNames, CharacterStat>();
    }
}
