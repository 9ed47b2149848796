/*
 * Applies one buff to the character it sits under, as an entity that Lean Pool creates and reuses.
 * SetData loads the buff's data by numeric id and must run before SetLevel, Activated or Replace,
 * since they read that data; Owner must also be set first. Activated builds the stat list, spawns
 * attack entities for the activate and deactivate hitmarks, applies once, and starts one timing
 * coroutine. The choice of coroutine depends on the buff's time category. Deactivated undoes each
 * of those steps, fires the deactivate attack and triggers any follow-up add or remove buff. When
 * a timing coroutine runs out, it removes this buff from the owner's buff system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Implementing Lean.Pool.IPoolable makes the pool call OnSpawn and OnDespawn each time this
    /// instance is reused or returned.
    /// </summary>
    public class BuffEntity : XBehaviour, Lean.Pool.IPoolable
    {
        public BuffNames BuffName;

        public Character Caster; // 버프를 시전한 캐릭터
        public Character Owner; // 버프를 가진 캐릭터

        /// <summary>
        /// Each is null when its hitmark is None or spawning fails. BuffAttack is activated on
        /// every Apply; DeactivateAttack fires once, in Deactivated.
        /// </summary>
        public AttackEntity BuffAttack;
        public AttackEntity DeactivateAttack;

        /// <summary>
        /// A per-entity clone of the table row, null until SetData runs; most methods read it
        /// without a null check.
        /// </summary>
        protected Data.BuffData buffData;

        // FX
        protected AutoDespawn spawnedActivateFX;
        /// <summary>
        /// Held while alive so repeated Apply calls, such as interval ticks, reuse one effect
        /// instead of stacking copies.
        /// </summary>
        protected AutoDespawn spawnedApplyFX;
        protected AutoDespawn spawnedLevelUpFX;

        /// <summary>
        /// Set by Despawn and cleared by OnSpawn. Activated and ApplyWithCategory return at once
        /// while it is set, so an entity that is being returned to the pool is not restarted.
        /// </summary>
        protected bool isDespawn = false;

        public int Grade = 1;
        /// <summary>
        /// Kept between 1 and buffData.MaxLevel by SetLevel and Replace, or just at least 1 when
        /// MaxLevel is 0 or less; Grade is never range-checked.
        /// </summary>
        public int Level = 1;

        /// <summary>
        /// Rebuilt by SetupStats on each activation, pushed to the owner by AddBuffStat, and
        /// removed and emptied in Deactivated.
        /// </summary>
        protected List<BuffStat> stats = new List<BuffStat>();

        /// <summary>
        /// Shared by the timing coroutines and by Replace and ResetElaspedTime. Zeroing it while a
        /// coroutine runs restarts that coroutine's countdown.
        /// </summary>
        private float elapsedTime;
        /// <summary>
        /// Non-null while a timing coroutine runs. The finite coroutines clear it when they end,
        /// and StopBuffTimer clears it on an early stop.
        /// </summary>
        private Coroutine timerCoroutine;
        /// <summary>
        /// Lets StopRendererColor undo only a colour that this entity started.
        /// </summary>
        private bool isRendererColorStarted;

        // ----- Instance Method ----- //
        /// <summary> 부모에 있는 캐릭터(소유주)를 찾는다. </summary>
        public void FindOwnerInParent()
        {
            Owner = this.FindFirstParentCompnent<Character>();
        }

        #region 메모리 풀

        //- Lean Pool Spawn 시점에 자동으로 호출해준다.
        public void OnSpawn()
        {
            // Clearing the flag lets a reused instance be activated again.
            isDespawn = false;
        }

        //- Lean Pool Despawn 시점에 자동으로 호출해준다.
        public void OnDespawn()
        {
            // Deactivated fires DeactivateAttack but only despawns BuffAttack, so the deactivate
            // attack entity goes back to the pool here, when this entity itself is returned.
            DespawnDeactivateAttackEntity();
        }

        /// <summary> 버프 독립체를 멈추고 ObjectPool에 반환시. </summary>
        public void Despawn()
        {
            // The flag is set before the pool call, so a later Activated or ApplyWithCategory on
            // this instance does nothing.
            isDespawn = true;
            ResourceManager.Despawn(gameObject, Time.deltaTime);
            LogInfo("BuffEntity::Despawn() {0}, {1}", BuffName.ToLogString(), this.GetHierarchyPath());
        }

        #endregion 메모리 풀

        public void SetGrade(int grade)
        {
            Grade = grade;
        }

        public void SetLevel(int level)
        {
            if (buffData.MaxLevel > 0)
            {
                // With MaxLevel 5, a level of 8 becomes 5 and a level of 0 becomes 1. With
                // MaxLevel 0 there is no cap, so 8 stays 8.
                Level = Mathf.Clamp(level, 1, buffData.MaxLevel);
            }
            else
            {
                Level = Mathf.Max(level, 1);
            }

            LogInfo("버프 레벨 설정. {0}, {1}", BuffName.ToLogString(), Level);
        }

        public void SetData(int buffTID)
        {
            // TID turns BuffName back into this id.
            BuffName = BitConvert.IntToEnum32<BuffNames>(buffTID);
            buffData = Data.JsonDataManager.FindBuffDataClone(BuffName);
        }

        public void Activated(Character caster)
        {
            // Order matters below. Stats and attack entities must exist before Apply pushes stats
            // and activates BuffAttack, and the timer starts last, in ApplyWithCategory.
            if (isDespawn)
            {
                return;
            }

            // Stored for other callers; nothing in this class reads Caster.
            Caster = caster;

            // Stat values come from Grade and Level, so SetGrade and SetLevel must be called
            // before Activated for them to count.
            SetupStats();

            BuffAttack = SpawnAttackEntity(buffData.ActivateHitmark);
            DeactivateAttack = SpawnAttackEntity(buffData.DeactivateHitmark);
            SetAttackEntityDamageLevel();

            Apply();
            ApplyWithCategory();

            SpawnActivateVFX();
            EnableActiveTrail();
            LogInfo("버프독립체를 활성화합니다. {0}, {1}", Owner.Name.ToLogString(), BuffName.ToLogString());
        }

        public void Deactivated()
        {
            // Stat modifiers come off the owner first, and the list is emptied. A second call to
            // Deactivated then finds no stats, and the effect fields are already null.
            for (int i = 0; i < stats.Count; i++)
            {
                stats[i].RemoveStat(Owner);
            }
            stats.Clear();

            SpawnDeactiveVFX();
            DespawnActiveVFX();
            DespawnApplyVFX();
            PlayDeactiveSFX();
            DisableActiveTrail();
            StopRendererColor();
            // Stopping the timer here ends an interval ticker that would otherwise keep calling
            // Apply after the stats are gone.
            StopBuffTimer();

            // Running these on deactivation lets one buff, when it ends, grant or cancel another.
            ReleaseAddBuff();
            ReleaseRemoveBuff();

            // The deactivate attack fires before BuffAttack is despawned. DeactivateAttack itself
            // stays alive until OnDespawn.
            ApplyDeactivateAttackEntity();
            DespawnAttackEntity();

            LogInfo("버프독립체를 비활성화합니다. {0}, {1}", Owner.Name.ToLogString(), BuffName.ToLogString());
        }

        #region 버프/디버프 기능

        public void ApplyWithCategory()
        {
            if (isDespawn)
            {
                return;
            }

            // A dead owner keeps the stats and effects from Apply, but gets no timer.
            if (Owner.MyVital.CheckDied())
            {
                return; // 죽었으면 버프별 처리를 하지 않음.
            }

            // A time category other than these three starts no timer, so nothing in this class
            // ends the buff on its own.
            switch (buffData.Time)
            {
                case BuffTimes.Duration: ApplyDuration(); break;
                case BuffTimes.Repetitive: ApplyRepetitive(); break;
                case BuffTimes.Once: ApplyOnce(); break;
            }
        }

        public void Apply()
        {
            // Runs once on activation and again on every interval tick. Each call adds every stat
            // modifier again, activates BuffAttack again and plays the apply sound; the apply VFX
            // is spawned only if none is alive.
            AddBuffStat();
            ApplyAttackEntity();
            SpawnApplyVFX();
            PlayApplySFX();
        }

        private void ApplyOnce()
        {
            // Unity cannot start a coroutine on an inactive object, so the timer is skipped when
            // this entity or a parent is inactive.
            if (ActiveSelf == false)
            {
                return;
            }

            if (ActiveInHierarchy == false)
            {
                return;
            }

            StartBuffOnce();
        }

        /// <summary> 지정된 시간동안 버프를 적용 후 삭제. </summary>
        private void ApplyDuration()
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (ActiveInHierarchy == false)
            {
                return;
            }

            StartBuffDuration();
        }

        private void ApplyRepetitive()
        {
            // If a ticker already runs, only its elapsed time resets, so the duration restarts
            // without a second ticker.
            if (timerCoroutine != null)
            {
                elapsedTime = 0f;
                return;
            }

            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (ActiveInHierarchy == false)
            {
                return;
            }

            StartBuffDurationWithInterval();
        }

        private bool CheckPlayingTimer()
        {
            return timerCoroutine != null;
        }

        public void ResetElaspedTime()
        {
            // Zeroing this restarts the countdown. With a 5 s duration and 3 s already gone, the
            // buff lasts 5 more seconds.
            elapsedTime = 0f;
            LogInfo("버프의 지난시간을 초기화합니다. {0}, {1}", Owner.Name.ToLogString(), BuffName.ToLogString());
        }

        public void Levelup()
        {
            // At the level cap, Replace clamps the level back, so the call only refreshes time,
            // stats and effects.
            Replace(Grade, Level + 1);
        }

        /// <summary> 버프/디버프 재설정. </summary>
        public void Replace(int grade, int level)
        {
            // Duration and Interval are handed to a coroutine when it starts. A level change that
            // alters them therefore only affects a timer started later, while a running timer just
            // gets its elapsed time reset.
            Grade = grade;

            if (buffData.MaxLevel > 0)
            {
                Level = Mathf.Clamp(level, 1, buffData.MaxLevel);
            }
            else
            {
                Level = Mathf.Max(level, 1);
            }

            if (CheckPlayingTimer())
            {
                ResetElaspedTime();
            }
            else
            {
                // 적용만 시키기 때문에 End 호출되지 않음.
                ApplyWithCategory();
            }

            ReplaceStats();

            // A buff whose application is Once fires its attack again on each replace. Other buffs
            // only update the attack's owner, level and damage value, and take effect on the next
            // activation.
            if (buffData.Application == BuffApplications.Once)
            {
                ApplyAttackEntity();
            }
            else
            {
                SetAttackEntityDamageLevel();
            }

            OnReplaceForFX();

            LogInfo("버프독립체를 재설정합니다. {0}, {1}, Grade: {2}, Level: {3}",
                Owner.Name.ToLogString(), BuffName.ToLogString(), Grade, Level);
        }

        public bool CheckStateEffect()
        {
            return buffData.IsStatusEffect;
        }

        /// <summary> 효과로 추가될 버프를 부여시킴. </summary>
        public void ReleaseAddBuff()
        {
            // If the owner already has the follow-up buff, it is levelled up rather than added
            // again, so each chained trigger raises its level. Otherwise it is added with this
            // buff's grade and level.
            if (buffData.ReleaseAddBuff == BuffNames.None)
            {
                return;
            }

            if (Owner.buffSystem.ContainsKey(buffData.ReleaseAddBuff) == false)
            {
                Owner.buffSystem.Add(buffData.ReleaseAddBuff, Grade, Level);
            }
            else
            {
                Owner.buffSystem.LevelUp(buffData.ReleaseAddBuff);
            }
        }

        /// <summary> 효과로 삭제될 버프가 있다면 삭제시킴. </summary>
        public void ReleaseRemoveBuff()
        {
            // The named buff is removed only if the owner has it.
            if (buffData.ReleaseRemoveBuff == BuffNames.None)
            {
                return;
            }

            if (Owner.buffSystem.ContainsKey(buffData.ReleaseRemoveBuff))
            {
                Owner.buffSystem.Remove(buffData.ReleaseRemoveBuff);
            }
        }

        #endregion 버프/디버프 기능

        #region 스텟 버프

        /// <summary> 버프 스텟 설정 </summary>
        private void SetupStats()
        {
            // Clearing first keeps a pooled entity from keeping entries from an earlier use.
            stats.Clear();

            if (buffData.Stats == null)
            {
                return;
            }

            for (int i = 0; i < buffData.Stats.Length; i++)
            {
                // An index counts only if its stat is not None and has a matching DefaultValues
                // entry. Stats with no stat data, or with Form None, are also skipped.
                if (buffData.Stats[i] != StatNames.None && buffData.DefaultValues.Length > i)
                {
                    Data.StatData statData = Data.JsonDataManager.FindStatDataClone(buffData.Stats[i]);

                    if (statData != null && statData.Form != StatForm.None)
                    {
                        var buffStat = new BuffStat();
                        float statValue = BuffCalculator.CalculateStatValueInBuff(BuffName, statData.Name, Grade, Level);
                        buffStat.Setup(statData.Name, statValue);
                        stats.Add(buffStat);
                    }
                }
            }
        }

        /// <summary> 버프 스텟 재설정 </summary>
        private void ReplaceStats()
        {
            // Only swaps the value of stats that already exist. It never adds or drops entries,
            // even if a new level would qualify other stats.
            for (int i = 0; i < stats.Count; i++)
            {
                float statValue = BuffCalculator.CalculateStatValueInBuff(BuffName, stats[i].StatName, Grade, Level);
                stats[i].Replace(Owner, statValue);
            }
        }

        /// <summary> 버프 스텟 추가 </summary>
        private void AddBuffStat()
        {
            for (int i = 0; i < stats.Count; i++)
            {
                stats[i].AddStat(Owner);
            }
        }

        /// <summary> 버프의 피해량 증가(비율) 스텟 가져오기 </summary>
        public float GetEnhanceDamageRate()
        {
            // Sums every EnhanceDamage entry. Entries of 0.1 and 0.05 give 0.15, and no entries
            // give 0.
            float value = 0f;

            for (int i = 0; i < stats.Count; i++)
            {
                StatNames statName = stats[i].StatName;
                if (statName == StatNames.EnhanceDamage)
                {
                    value += stats[i].Value;
                }
            }
            return value;
        }

        /// <summary> 버프의 피해량 증가(고정치) 스텟 가져오기 </summary>
        public float GetEnhanceFixedDamage()
        {
            // Sums every FixedEnhanceDamage entry the same way, and returns 0 when there is none.
            float value = 0f;

            for (int i = 0; i < stats.Count; i++)
            {
                StatNames statName = stats[i].StatName;
                if (statName == StatNames.FixedEnhanceDamage)
                {
                    value += stats[i].Value;
                }
            }
            return value;
        }

        #endregion 스텟 버프

        #region 도트 데미지

        public void InitializeAttackEntity()
        {
            // Both checks allow for a buff with no activate or deactivate hitmark.
            if (BuffAttack != null)
            {
                BuffAttack.Initialize();
            }

            if (DeactivateAttack != null)
            {
                DeactivateAttack.Initialize();
            }
        }

        private AttackEntity SpawnAttackEntity(HitmarkNames hitmarkName)
        {
            // Returns null for None or a failed spawn. Otherwise the entity is parented to this
            // transform, marked Passive, given this buff's owner, level and grade, and
            // initialised.
            if (hitmarkName != HitmarkNames.None)
            {
                AttackEntity entity = ResourceManager.SpawnAttackEntity(Owner, hitmarkName, transform);

                if (entity != null)
                {
                    entity.SetOwner(Owner);
                    entity.HitmarkName = hitmarkName;
                    entity.ParentType = AttackEntity.ParentTypes.Passive;
                    entity.SetLevel(Level);
                    entity.SetGrade(Grade);
                    entity.Initialize();

                    // 타겟 등록, 때리는 객체가 아니라 맞는 객체의 이펙트일 때
                    if (entity is AttackTargetEntity)
                    {
                        entity.AddTarget(Owner.MyVital);
                    }
                    return entity;
                }
            }

            return null;
        }

        private void DespawnAttackEntity()
        {
            // Only BuffAttack is released here; DeactivateAttack is left for OnDespawn.
            if (BuffAttack != null)
            {
                BuffAttack.Deactivate();
                ResourceManager.Despawn(BuffAttack.gameObject, 0f);
                BuffAttack = null;
            }
        }

        private void DespawnDeactivateAttackEntity()
        {
            if (DeactivateAttack != null)
            {
                DeactivateAttack.Deactivate();
                ResourceManager.Despawn(DeactivateAttack.gameObject, 0f);
                DeactivateAttack = null;
            }
        }

        private void SetAttackEntityDamageLevel()
        {
            // Pushes the current Owner and Level into both attack entities and recalculates their
            // damage. Replace relies on this after a level change.
            if (BuffAttack != null)
            {
                BuffAttack.SetOwner(Owner);
                BuffAttack.SetLevel(Level);
                BuffAttack.InitializeDamageValue();
            }

            if (DeactivateAttack != null)
            {
                DeactivateAttack.SetOwner(Owner);
                DeactivateAttack.SetLevel(Level);
                DeactivateAttack.InitializeDamageValue();
            }
        }

        private void ApplyAttackEntity()
        {
            if (BuffAttack != null)
            {
                BuffAttack.Activate();
            }
        }

        private void ApplyDeactivateAttackEntity()
        {
            if (DeactivateAttack != null)
            {
                DeactivateAttack.Activate();
            }
        }

        #endregion 도트 데미지

        #region FX

        private void SpawnActivateVFX()
        {
            // At most one activate effect per entity. It follows the owner's main sprite renderer.
            if (spawnedActivateFX != null)
            {
                return;
            }

            var vfxName = GetVFXName(buffData.ActivateVFX);

            if (string.IsNullOrEmpty(vfxName) == false)
            {
                spawnedActivateFX = ResourceManager.SpawnVFX(vfxName, Owner.transform, Owner.FacingRight);

                if (spawnedActivateFX != null)
                {
                    spawnedActivateFX.SetSpriteRenderer(Owner.characterRenderer.MainRenderer);
                    spawnedActivateFX.SetLevel(Level);
                }
            }
        }

        private void SpawnApplyVFX()
        {
            // Only the first Apply spawns this effect; later ticks leave the existing one in
            // place.
            if (spawnedApplyFX == null)
            {
                var vfxName = GetVFXName(buffData.ApplyVFX);

                if (string.IsNullOrEmpty(vfxName) == false)
                {
                    spawnedApplyFX = ResourceManager.SpawnVFX(vfxName, Owner.transform, Owner.FacingRight);
                    spawnedApplyFX.SetLevel(Level);
                }
            }
        }

        private void SpawnDeactiveVFX()
        {
            // The deactivate effect is not kept in a field, so this class never despawns it.
            var vfxName = GetVFXName(buffData.DeactiveVFX);
            if (string.IsNullOrEmpty(vfxName) == false)
            {
                AutoDespawn autoDespawn = ResourceManager.SpawnVFX(vfxName, Owner.transform, Owner.FacingRight);
                autoDespawn.SetLevel(Level);
            }
        }

        private void OnReplaceForFX()
        {
            // Effects already alive only get the new level; they are not respawned.
            if (spawnedActivateFX != null)
            {
                spawnedActivateFX.SetLevel(Level);
            }

            if (spawnedApplyFX != null)
            {
                spawnedApplyFX.SetLevel(Level);
            }
        }

        private string GetVFXName(string vfxName)
        {
            // With a core type the name gets a lowercase suffix. A base name Hit with a core type
            // named Dark would give Hit_dark. A null or empty name comes back unchanged, and
            // callers then skip spawning.
            if (string.IsNullOrEmpty(vfxName) == false)
            {
                var coreType = GameApp.data.core.FindCoreType(buffData.EnchantCoreVFX);
                if (coreType != CoreTypes.None)
                {
                    return $"{vfxName}_{coreType.ToString().ToLower()}";
                }
            }

            return vfxName;
        }

        private void DespawnActiveVFX()
        {
            if (spawnedActivateFX != null)
            {
                // The field is cleared so the next activation can spawn a fresh effect.
                spawnedActivateFX.ForceDespawn();
                spawnedActivateFX = null;
            }
        }

        private void DespawnApplyVFX()
        {
            if (spawnedApplyFX != null)
            {
                spawnedApplyFX.ForceDespawn();
                spawnedApplyFX = null;
            }
        }

        #endregion FX

        #region SFX

        private void PlayApplySFX()
        {
            // Plays at this entity's position, not the owner's.
            var sfx = ResourceManager.LoadClip(buffData.ApplySFX);
            Audio.AudioManager.PlaySFXOneShot(sfx, position);
        }

        private void PlayDeactiveSFX()
        {
            var sfx = ResourceManager.LoadClip(buffData.DeactiveSFX);
            Audio.AudioManager.PlaySFXOneShot(sfx, position);
        }

        #endregion SFX

        #region Trail

        private void EnableActiveTrail()
        {
            // The trail is keyed by the same ActivateTrail value that DisableActiveTrail turns
            // off.
            if (Owner != null && Owner.trailController != null)
            {
                Owner.trailController.ActivateTrail(buffData.ActivateTrail);
            }
        }

        private void DisableActiveTrail()
        {
            if (Owner != null && Owner.trailController != null)
            {
                Owner.trailController.DeactivateTrail(buffData.ActivateTrail);
            }
        }

        #endregion Trail

        #region 랜더러 색상

        private void StartRendererColor()
        {
            // Called only from ProcessOnce and ProcessDuration, so interval-based buffs never tint
            // the owner's renderer.
            if (Owner.characterRenderer == null)
                return;

            if (buffData.RendererColor == ColorNames.None)
                return;

            LogInfo("버프의 랜더러 색상을 설정합니다. {0}, {1}", BuffName.ToLogString(), buffData.RendererColor);
            Owner.characterRenderer.StartMaterialColor(buffData.RendererColor);
            isRendererColorStarted = true;
        }

        private void StopRendererColor()
        {
            if (isRendererColorStarted == false)
                return;

            // The flag is cleared before the other checks, so a second call cannot stop the colour
            // twice.
            isRendererColorStarted = false;

            if (Owner.characterRenderer == null)
                return;

            if (buffData.RendererColor == ColorNames.None)
                return;

            LogInfo("버프의 랜더러 색상을 종료합니다. {0}, {1}", BuffName.ToLogString(), buffData.RendererColor);
            Owner.characterRenderer.StopMaterialColor(buffData.RendererColor);
        }

        #endregion 랜더러 색상

        #region 옵션

        /// <summary> 기본 버프 기간에 추가 되는 옵션 값 </summary>
        private float GetAdditionalDuration()
        {
            // Burn reads its bonus from the player character rather than the owner, and gives 0
            // when there is no player. The other listed buffs read the owner's stats, and any
            // other buff gets 0.
            switch (BuffName)
            {
                case BuffNames.ElectricShock:
                    return Owner.statSystem.FindValue(StatNames.ElectricAdditionalDuration);

                case BuffNames.IgnitionBurn:
                    if (CharacterManager.playerCharacter != null)
                    {
                        return CharacterManager.playerCharacter.statSystem.FindValue(StatNames.BurnAdditionalDuration);
                    }
                    break;

                case BuffNames.Frozen:
                case BuffNames.Frozen100:
                    return Owner.statSystem.FindValue(StatNames.FrozenAdditionalDuration);

                case BuffNames.PlayerImmunity:
                    return Owner.statSystem.FindValue(StatNames.AdditionalImmunityDuration);
            }

            return 0f;
        }

        /// <summary> 기본 버프 틱 간격에 추가 되는 옵션 값 </summary>
        private float GetAdditionalInterval()
        {
            // Interval bonuses always come from the player character, and only these two buffs
            // have one.
            if (CharacterManager.playerCharacter == null)
            {
                return 0f;
            }

            switch (BuffName)
            {
                case BuffNames.DeadlyPoison:
                    return CharacterManager.playerCharacter.statSystem.FindValue(StatNames.DeadlyPoisonInterval);

                case BuffNames.IgnitionBurn:
                    return CharacterManager.playerCharacter.statSystem.FindValue(StatNames.BurnInterval);
            }

            return 0f;
        }

        #endregion 옵션

        #region 코루틴

        private void StartBuffOnce()
        {
            // Never starts a second one-step timer while any timer runs.
            if (timerCoroutine == null)
            {
                timerCoroutine = StartCoroutine(ProcessOnce());
            }
        }

        private void StartBuffDuration()
        {
            // The reset happens even when a timer already exists, but only a missing timer leads
            // to a new coroutine.
            elapsedTime = 0f;

            if (timerCoroutine == null)
            {
                timerCoroutine = StartCoroutine(ProcessDuration(Duration));
            }
        }

        private void StartBuffDurationWithInterval()
        {
            elapsedTime = 0f;

            // A negative Duration means the buff never expires. A Duration of 0 still gives one
            // tick, because the interval loop checks the time only after its first Apply.
            if (Duration < 0f)
            {
                // Duration 값이 무한
                timerCoroutine = StartCoroutine(ProcessInfinityInterval());
            }
            else
            {
                // Duration 값이 있다.
                timerCoroutine = StartCoroutine(ProcessDurationWithInterval(Duration));
            }
        }

        private void StopBuffTimer()
        {
            // Every timing path ends here on deactivation. ProcessInfinityInterval never ends by
            // itself, so only this method stops it.
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
                timerCoroutine = null;
            }
        }

        protected IEnumerator ProcessOnce()
        {
            StartRendererColor();
            // The tint and the buff last one physics step, and then the buff removes itself from
            // the owner.
            yield return new WaitForFixedUpdate();

            RemoveBuffInOwner();
            StopRendererColor();
            timerCoroutine = null;
        }

        protected IEnumerator ProcessDuration(float duration)
        {
            StartRendererColor();
            var wait = new WaitForFixedUpdate();

            // 주어진 시간동안 반복
            while (duration > elapsedTime)
            {
                yield return (wait);
                elapsedTime += Time.fixedDeltaTime;
            }

            RemoveBuffInOwner();
            StopRendererColor();
            timerCoroutine = null;
        }

        protected IEnumerator ProcessDurationWithInterval(float duration)
        {
            // Waits one physics step before the first tick. The WaitForSeconds below is built
            // once, so a later change to Interval does not reach this loop.
            yield return new WaitForFixedUpdate();
            elapsedTime += Time.fixedDeltaTime;

            bool alive = true;
            var wait = new WaitForSeconds(Interval);

            // 주어진 시간동안 Interval마다 반복
            while (alive)
            {
                yield return (wait);

                Apply();
                elapsedTime += Interval;
                // With duration 3 and interval 1, elapsed time goes 0.02, 1.02, 2.02 and then
                // 3.02, stopping after three ticks on top of the Apply made at activation.
                alive = elapsedTime < duration;
            }

            RemoveBuffInOwner();
            timerCoroutine = null;
        }

        protected IEnumerator ProcessInfinityInterval()
        {
            // Ticks every Interval until StopBuffTimer ends it, and never removes the buff itself.
            var wait = new WaitForSeconds(Interval);

            yield return new WaitForFixedUpdate();
            elapsedTime += Time.fixedDeltaTime;

            // Interval마다 무한 반복
            while (true)
            {
                yield return (wait);
                Apply();
                elapsedTime += Interval;
            }
        }

        #endregion 코루틴

        /// <summary> 소유주의 버프에서 자기 자신을 제거 시킴. </summary>
        private void RemoveBuffInOwner()
        {
            // The owner and its buff system may be gone by the time a coroutine ends, so both are
            // checked.
            if (Owner != null && Owner.buffSystem != null)
            {
                Owner.buffSystem.Remove(BuffName);
            }
        }

        #region 로그

        private void LogInfo(string format, params object[] args)
        {
            // All messages are tagged as buff logs.
            Data.AssetManager.LogInfo(LogInfoTypes.Buff, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            Data.AssetManager.LogWarning(LogInfoTypes.Buff, format, args);
        }

        #endregion 로그

        // ----- Properties ----- //
        public int TID
        {
            get
            {
                // Converts back to the id that SetData takes.
                return BitConvert.Enum32ToInt<BuffNames>(BuffName);
            }
        }

        public BuffNames[] ImmuneBuffs
        {
            get
            {
                // Null until SetData loads data.
                if (buffData != null)
                {
                    return buffData.ImmuneBuffs;
                }
                return null;
            }
        }

        public FVNames[] ImmuneFVs
        {
            get
            {
                if (buffData != null)
                {
                    return buffData.ImmuneFVs;
                }
                return null;
            }
        }

        public CoreTypes CoreType
        {
            get
            {
                if (buffData != null)
                {
                    return buffData.Core;
                }
                return CoreTypes.None;
            }
        }

        public float Duration
        {
            get
            {
                // The option bonus reads Owner, so Owner must be set. With base 5, LevelDuration
                // 1, level 3 and a bonus of 0.5, the result is 5 + 2 + 0.5 = 7.5.
                float duration = GetAdditionalDuration();
                if (buffData != null)
                {
                    duration += buffData.Duration;
                    if (Level > 1)
                    {
                        duration += (buffData.LevelDuration * (Level - 1));
                    }
                }
                return duration;
            }
        }

        public float Interval
        {
            get
            {
                // With data interval 1 and a bonus stat of -0.2, the ticks come every 0.8 s.
                float interval = GetAdditionalInterval();
                if (buffData != null)
                {
                    interval += buffData.Interval;
                }
                return interval;
            }
        }
    }
}
