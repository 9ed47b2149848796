/*
 * Keeps a character's barrier as a VitalItem that takes hits, regenerates after a pause and shows
 * a visual effect while it has capacity. SetMaxValue turns the effect on or off. Damaged subtracts
 * a hit and hands any overflow back through the ref DamageInfo. OnDamage restarts a regeneration
 * coroutine that recharges in steps until the barrier breaks. The regeneration rate comes from the
 * owner's BarrierRegeneration stat, read at start and again whenever global stat-added or
 * stat-removed events report that stat.
 */
using System.Collections;
using UnityEngine;

// 보호막
namespace ObmeRix {
    // (Barrier) : 컴포넌트[캐릭터]

    public class Barrier : VitalItem {
        /// <summary>
        /// Seconds between a hit and the first regeneration step.
        /// </summary>
        private float m_regenWaitTime = 3f;
        /// <summary>
        /// Fraction of Max restored per regeneration step, copied from the BarrierRegeneration stat
        /// value.
        /// </summary>
        private float m_regenRate;

        public CharacterVFX BarrierFXSpawner;
        public AutoDespawn BarrierFX;

        /// <summary>
        /// Handle of the running regeneration coroutine, or null when none runs; TryRegeneration
        /// refuses to start a second one while it is set.
        /// </summary>
        private Coroutine m_coroutineRegen;

        protected override void OnStart() {
            base.OnStart();
            // Reads the regeneration stat once at start, since the stat events only report later
            // changes.
            if (owner != null) {
                OnStatUpdate(owner.SID, StatNames.BarrierRegeneration);
            }
        }

        protected override void RegisterGlobalEvent() {
            if (owner == null) {
                return;
            }

            // Player stat events carry only the stat name. Monster events also carry an SID and go
            // to the overload that filters by the owner's SID.
            if (owner.Type == CharacterTypes.Player) {
                GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnStatUpdate);
                GlobalEvent<StatNames>.Register(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnStatUpdate);
            } else {
                GlobalEvent<SID, StatNames>.Register(GlobalEventType.MONSTER_CHARACTER_STAT_ADDED, OnStatUpdate);
                GlobalEvent<SID, StatNames>.Register(GlobalEventType.MONSTER_CHARACTER_STAT_REMOVED, OnStatUpdate);
            }
        }

        protected override void UnregisterGlobalEvent() {
            if (owner == null) {
                return;
            }

            // Uses the same owner type check as registration, so each handler is removed from the
            // event it was added to.
            if (owner.Type == CharacterTypes.Player) {
                GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_ADDED, OnStatUpdate);
                GlobalEvent<StatNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STAT_REMOVED, OnStatUpdate);
            } else {
                GlobalEvent<SID, StatNames>.Unregister(GlobalEventType.MONSTER_CHARACTER_STAT_ADDED, OnStatUpdate);
                GlobalEvent<SID, StatNames>.Unregister(GlobalEventType.MONSTER_CHARACTER_STAT_REMOVED, OnStatUpdate);
            }
        }

        public override void SetMaxValue(int newMax, bool isResetCurrent = false, bool isProportion = false) {
            LogInfo("보호막을 설정합니다. {0}/{1}", Current, Max);

            base.SetMaxValue(newMax, isResetCurrent, isProportion);
            LogInfo(">> 보호막을 설정합니다. {0}/{1}", Current, Max);

            // A positive maximum shows the barrier effect and zero or less removes it, so setting
            // Max to 0 also clears the visual.
            if (Max > 0) {
                SpawnVFX();
            } else {
                DespawnVFX();
            }
        }

        /// <summary>
        /// Absorbs as much of the hit as the barrier holds and returns true when it ends at zero.
        /// Example: with Current 30 and damage 50 the result is -20, so the barrier breaks,
        /// resultDamageValue becomes 20 for the caller to apply, and OnDie runs. With damage 10 the
        /// barrier keeps 20 and the damage is zeroed. When Current is already 0, nothing changes
        /// and true is returned.
        /// </summary>
        public bool Damaged(ref DamageInfo damageInfo) {
            if (Current > 0) {
                int resultHP = Current - damageInfo.resultDamageValue;
                if (resultHP <= 0) {
                    resultHP = 0;
                    LogInfo("보호막이 피해받습니다. {0} - {1} → {2}", Current, damageInfo.resultDamageValue, StringGetter.ToErrorString(resultHP));
                    damageInfo.resultDamageValue -= Current;
                    OnDie(damageInfo);
                } else {
                    if (resultHP > maxValue) {
                        resultHP = maxValue;
                    }
                    LogInfo("보호막이 피해받습니다. {0} - {1} → {2}", Current, damageInfo.resultDamageValue, StringGetter.ToErrorString(resultHP));
                    damageInfo.resultDamageValue = 0;
                    OnDamage(damageInfo);
                    SpawnProgressBar();
                    RefreshProgressBar();
                    DecreaseProgressBar(resultHP);
                }
                // Current is assigned only after OnDamage or OnDie, so those handlers still see
                // the pre-hit value; TryRegeneration needs it to be above zero.
                Current = resultHP;
            }
            return Current <= 0;
        }

        public override void OnDamage(DamageInfo damageInfo) {
            // A hit stops the running regeneration and, when it is allowed, starts it again, so it
            // waits anew after each hit.
            StopRegeneration();
            if (TryRegeneration()) {
                StartRegeneration();
            }

            PlayHitAnimationVFX();
        }

        /// <summary>
        /// Breaking the barrier clears the barrier buffs, stops regeneration and hides the effect
        /// before notifying listeners.
        /// </summary>
        public override void OnDie(DamageInfo damageInfo) {
            RemoveBarrierBuff();
            StopRegeneration();
            DespawnVFX();
            SendGlobalEventPlayerCharacterBarrierBreaked();
        }

        /// <summary>
        /// Returns false when Max is not set (with a warning) or when the barrier is already full,
        /// so callers can skip Recharge.
        /// </summary>
        public bool TryRecharge() {
            if (maxValue <= 0) {
                LogWarning("방어막 최대값이 설정되지 않아 충전할 수 없습니다. {0}", this.GetHierarchyPath());
                return false;
            }
            if (currentValue >= maxValue) {
                return false;
            }
            return true;
        }

        public void Recharge(int value) {
            // Clamps into 0..Max: Current 180, value 40 and Max 200 give 200. A negative value can
            // lower the barrier but not below 0.
            int resultHP = Mathf.Clamp(Current + value, 0, Max);
            LogInfo("보호막을 충전합니다. {0} + {1} → {2}", Current, value, StringGetter.ToSelectString(resultHP, 0));
            // The bar animates from the old value, so it must be read before Current is
            // overwritten.
            IncreaseProgressBar(Current, resultHP);
            Current = resultHP;
        }

        public override void SpawnProgressBar() {
            if (!UseSpawnedProgressBar) return;
            if (ProgressBar != null) return;

            if (owner != null) {
                // Only Player and Elite owners get a barrier bar; for any other type ProgressBar
                // stays null.
                switch (owner.Type) {
                    case CharacterTypes.Player: {
                            ProgressBar = ResourceManager.SpawnPlayerBarrierBar(owner.HUDPoint, ProgressBarOffset);
                            break;
                        }
                    case CharacterTypes.Elite: {
                            ProgressBar = ResourceManager.SpawnEliteBarrierBar(owner.HUDPoint, ProgressBarOffset);
                            break;
                        }
                }
            }
        }

        #region Private

        /// <summary>
        /// Removes each of the four barrier-granting buffs the owner holds, checking first so
        /// absent ones are skipped.
        /// </summary>
        private void RemoveBarrierBuff() {
            if (owner.buffSystem.ContainsKey(BuffNames.EliteBarrier)) {
                owner.buffSystem.Remove(BuffNames.EliteBarrier);
            }
            if (owner.buffSystem.ContainsKey(BuffNames.TopBlade5Barrier)) {
                owner.buffSystem.Remove(BuffNames.TopBlade5Barrier);
            }
            if (owner.buffSystem.ContainsKey(BuffNames.FrostBarrier)) {
                owner.buffSystem.Remove(BuffNames.FrostBarrier);
            }
            if (owner.buffSystem.ContainsKey(BuffNames.EnergyBarrier)) {
                owner.buffSystem.Remove(BuffNames.EnergyBarrier);
            }
        }

        private void SendGlobalEventPlayerCharacterBarrierBreaked() {
            if (owner.Type == CharacterTypes.Player) {
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_BARRIER_BREAKED);
            }
        }

        private void SpawnVFX() {
            if (BarrierFXSpawner != null) {
                // The effect variant follows the type of the equipped Barrier core; with no such
                // core, 0 is passed instead.
                var barrierCore = GameApp.data.core.Find(CoreAttackMethods.Barrier);
                if (barrierCore != null) {
                    BarrierFXSpawner.SpawnVFX(owner.FacingRight, false, barrierCore.GetCoreTypeTID());
                } else {
                    BarrierFXSpawner.SpawnVFX(owner.FacingRight, false, 0);
                }
            }
        }

        private void PlayHitAnimationVFX() {
            if (BarrierFXSpawner != null) {
                BarrierFXSpawner.AnimationHit();
            }
        }

        private void DespawnVFX() {
            if (BarrierFXSpawner != null) {
                BarrierFXSpawner.DespawnFX();
            }
        }

        /// <summary>
        /// Monster stat events arrive for every monster, so only events matching this owner's SID
        /// are handled.
        /// </summary>
        private void OnStatUpdate(SID SID, StatNames statName) {
            if (owner != null && owner.SID == SID) {
                OnStatUpdate(statName);
            }
        }

        private void OnStatUpdate(StatNames statName) {
            // Only the regeneration stat matters; any other stat change is ignored.
            if (statName != StatNames.BarrierRegeneration) return;

            if (owner != null && owner.statSystem.ContainsKey(statName)) {
                CharacterStat stat = owner.statSystem.Find(statName);
                if (stat != null) {
                    m_regenRate = stat.Value;
                }
            }
        }

        private bool TryRegeneration() {
            // Regeneration starts only when the owner has the regeneration stat, none is already
            // running, and the barrier is both set and unbroken.
            return owner.statSystem.ContainsKey(StatNames.BarrierRegeneration) && m_coroutineRegen == null && Current > 0 && Max > 0;
        }

        private void StartRegeneration() {
            m_coroutineRegen = StartCoroutine(ProcessRegeneration());
        }

        private void StopRegeneration() {
            if (m_coroutineRegen != null) {
                StopCoroutine(m_coroutineRegen);
                m_coroutineRegen = null;
            }
        }

        /// <summary>
        /// After the initial wait, recharges every 0.25 s while the barrier holds; when the barrier
        /// is full it skips the step but keeps looping. Example: rate 0.05 and Max 200 give
        /// RoundToInt(10) = 10 per step, or 40 per second. The loop ends on its own only when
        /// Current reaches 0; otherwise StopRegeneration ends it.
        /// </summary>
        private IEnumerator ProcessRegeneration() {
            yield return new WaitForSeconds(m_regenWaitTime);

            while (Current > 0) {
                if (Current < Max) {
                    int value = Mathf.RoundToInt(m_regenRate * Max);
                    Recharge(value);
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
        #endregion Private
    }
}
