/*
 * Applies the player's gears to the owning PlayerCharacter in response to global gear events.
 * Non-active gears add buffs and passives at the gear's level, while active-grade gears spawn and
 * configure a single ActiveGearEntity. Each handler first loads the gear's data into the shared
 * gearData field, and the buff and passive helpers then read that field, so they act on whichever
 * gear was loaded last. Applying a booster gear levels up every core of its type and shows
 * staggered floating texts. A cooldown bar handed in from outside is cached and attached to the
 * entity whenever it is spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using ObmeRix.UI;
using UnityEngine;

// 플레이어의 기어를 관리하는 시스템
namespace ObmeRix {
    // (GearSystem) : 컴포넌트[플레이어 캐릭터]

    public class GearSystem : XBehaviour {
        /// <summary>
        /// Filled from the nearest parent PlayerCharacter in OnInit when it is not assigned.
        /// </summary>
        public PlayerCharacter Owner;
        public ActiveGearEntity ActiveGearEntity; // 사용중인 액티브 기어 독립체

        /// <summary>
        /// The gear currently being processed. AddGear, RemoveGear, SetGear, UpgradeGear and
        /// SpawnActiveGearEntity overwrite it before calling the helpers that read it.
        /// </summary>
        private GearData gearData;
        /// <summary>
        /// Cached so that an active gear entity spawned later can be given the bar.
        /// </summary>
        private UICooldownProgressBar cooldownProgressBar;

        /// <summary>
        /// Seconds between successive core level-up texts in Up1Core.
        /// </summary>
        private const float kCoreLevelUpTextIntervalTime = 0.5f;

        protected override void OnInit() {
            base.OnInit();

            if (Owner == null) {
                Owner = this.FindFirstParentCompnent<PlayerCharacter>();
            }
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent<int>.Register(GlobalEventType.PLAYER_GEAR_ADDED, OnPlayerGearAdded);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_GEAR_REMOVED, OnPlayerGearRemoved);
            GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_GEAR_LEVEL_UP, OnPlayerGearLevelUp);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_GEAR_APPLIED, OnPlayerGearApplied);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_GEAR_ACTIVE_REGISTERED, OnPlayerActiveGearRegistered);
            GlobalEvent.Register(GlobalEventType.PLAYER_GEAR_ACTIVE_UNREGISTERED, OnPlayerActiveGearUnregistered);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_GEAR_ADDED, OnPlayerGearAdded);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_GEAR_REMOVED, OnPlayerGearRemoved);
            GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_GEAR_LEVEL_UP, OnPlayerGearLevelUp);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_GEAR_APPLIED, OnPlayerGearApplied);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_GEAR_ACTIVE_REGISTERED, OnPlayerActiveGearRegistered);
            GlobalEvent.Unregister(GlobalEventType.PLAYER_GEAR_ACTIVE_UNREGISTERED, OnPlayerActiveGearUnregistered);
        }

        /// <summary>
        /// Applies every gear stored in game data at its saved level, taking the same path as
        /// SetGear for each.
        /// </summary>
        public void Initialize() {
            int gearCount = GameApp.data.gear.Count;
            for (int n = 0; n < gearCount; n++) {
                GearKeyData keyData = GameApp.data.gear.Keys[n];
                XGear invenItem = GameApp.data.gear.Find(keyData);
                SetGear(invenItem.TID, invenItem.Level);
            }
        }

        private void OnPlayerGearAdded(int gearTID) {
            AddGear(gearTID);
        }

        private void OnPlayerGearRemoved(int gearTID) {
            RemoveGear(gearTID);
        }

        private void OnPlayerGearLevelUp(int gearTID, int gearLevel) {
            UpgradeGear(gearTID, gearLevel);
        }

        private void OnPlayerGearApplied(int gearTID) {
            Up1Core(gearTID);
        }

        private void OnPlayerActiveGearRegistered(int gearTID) {
            // Spawns and initialises the entity only if none exists, so a repeated registration
            // keeps the current one.
            if (ActiveGearEntity == null) {
                SpawnActiveGearEntity();
                OnSpawnActiveGearEntity();
            }
        }

        private void OnPlayerActiveGearUnregistered() {
            // Stops the cooldown timer before the entity is despawned.
            StopActiveGearCooldownProgressbar();
            DespawnActiveGearEntity();
        }

        private void AddGear(int TID) {
            gearData = JsonDataManager.FindGearDataClone(TID);
            if (gearData != null) {
                LogInfo("캐릭터의 기어를 추가합니다. {0}, Level: 1", LogString.ToLogString(gearData.Name));
                // A new gear starts at level 1. Active-grade gear spawns nothing here:
                // OnSpawnActiveGearEntity only re-initialises an existing entity and logs a
                // warning when there is none.
                if (gearData.Grade != Grades.Active) {
                    AddGearBuff(level: 1);
                    AddGearPassive(level: 1);
                }
                else {
                    OnSpawnActiveGearEntity();
                }
            }
        }

        /// <summary>
        /// Removes the buffs and passives the gear lists, regardless of grade. An unknown TID is
        /// logged as an error and ignored.
        /// </summary>
        private void RemoveGear(int TID) {
            gearData = JsonDataManager.FindGearDataClone(TID);
            if (gearData == null) {
                Log.Error("캐릭터의 기어를 삭제할 수 없습니다. 기어 TID가 올바르지 않습니다. TID:{0}", TID);
                return;
            }
            LogInfo("캐릭터의 기어를 삭제합니다. {0}", LogString.ToLogString(gearData.Name));
            RemoveGearBuff();
            RemoveGearPassive();
        }

        /// <summary>
        /// Differs from AddGear by taking an explicit level and by spawning the active entity when
        /// it is missing.
        /// </summary>
        private void SetGear(int TID, int level) {
            gearData = JsonDataManager.FindGearDataClone(TID);
            if (gearData != null) {
                LogInfo("캐릭터의 기어를 설정합니다. {0}, Level: {1}", LogString.ToLogString(gearData.Name), level);
                if (gearData.Grade != Grades.Active) {
                    AddGearBuff(level);
                    AddGearPassive(level);
                }
                else {
                    if (ActiveGearEntity == null) {
                        SpawnActiveGearEntity();
                        OnSpawnActiveGearEntity();
                    }
                }
            }
        }

        private void UpgradeGear(int TID, int level) {
            gearData = JsonDataManager.FindGearDataClone(TID);
            if (gearData != null) {
                LogInfo("캐릭터의 기어를 업그레이드 합니다. {0}, Level: {1}", LogString.ToLogString(gearData.Name), level);
                if (gearData.Grade != Grades.Active) {
                    AddGearBuff(level);
                    AddGearPassive(level);
                }
                else {
                    // An active gear upgrade only re-initialises an entity that already exists,
                    // which reloads its data.
                    if (ActiveGearEntity != null) {
                        OnSpawnActiveGearEntity();
                    }
                }
            }
        }

        /// <summary>
        /// Adds each listed passive except None, or replaces one already held with the gear level,
        /// so re-running at a higher level updates it instead of duplicating it.
        /// </summary>
        private void AddGearPassive(int level) {
            if (gearData.Passives == null) return;
            if (gearData.Passives.Length == 0) return;

            for (int n = 0; n < gearData.Passives.Length; n++) {
                if (gearData.Passives[n] == PassiveNames.None) continue;

                if (!Owner.passiveSystem.ContainsKey(gearData.Passives[n])) {
                    Owner.passiveSystem.Add(gearData.Passives[n], 1, level);
                }
                else {
                    Owner.passiveSystem.Replace(gearData.Passives[n], 1, level);
                }
            }
        }

        /// <summary>
        /// Buffs marked IsInheritLevel follow the gear level and are added or replaced at that
        /// level. Other buffs are added at level 1, and each later call invokes LevelUp on them
        /// instead. Example: SetGear at level 3 adds a non-inheriting buff at level 1; a later
        /// UpgradeGear calls LevelUp on it.
        /// </summary>
        private void AddGearBuff(int level) {
            if (gearData.Buffs == null) return;
            if (gearData.Buffs.Length == 0) return;

            for (int n = 0; n < gearData.Buffs.Length; n++) {
                if (gearData.Buffs[n] == BuffNames.None) continue;

                // The buff definition is looked up only to choose between the two level rules.
                BuffData buffData = JsonDataManager.FindBuffDataClone(gearData.Buffs[n]);
                if (!Owner.buffSystem.ContainsKey(gearData.Buffs[n])) {
                    if (buffData.IsInheritLevel) {
                        Owner.buffSystem.Add(gearData.Buffs[n], 1, level);
                        LogInfo("기어 버프를 추가합니다. {0}, {1}, {2}, {3}",
                             LogString.ToLogString(gearData.Name),
                             LogString.ToLogString(buffData.Name), 1, level);
                    }
                    else {
                        Owner.buffSystem.Add(gearData.Buffs[n], 1, 1);
                        LogInfo("기어 버프를 추가합니다. {0}, {1}",
                             LogString.ToLogString(gearData.Name),
                             LogString.ToLogString(buffData.Name));
                    }
                }
                else {
                    if (buffData.IsInheritLevel) {
                        Owner.buffSystem.Replace(gearData.Buffs[n], 1, level);
                        LogInfo("기어 버프를 대체합니다. {0}, {1}, {2}, {3}",
                              LogString.ToLogString(gearData.Name),
                              LogString.ToLogString(buffData.Name), 1, level);
                    }
                    else {
                        Owner.buffSystem.LevelUp(gearData.Buffs[n]);
                        LogInfo("기어 버프를 업그레이드합니다. {0}, {1}",
                            LogString.ToLogString(gearData.Name),
                            LogString.ToLogString(buffData.Name));
                    }
                }
            }
        }

        private void RemoveGearPassive() {
            if (gearData.Passives == null) return;
            if (gearData.Passives.Length == 0) return;

            for (int n = 0; n < gearData.Passives.Length; n++) {
                if (gearData.Passives[n] == PassiveNames.None) continue;

                // Removes only passives the owner still holds, skipping ones already gone.
                if (Owner.passiveSystem.ContainsKey(gearData.Passives[n])) {
                    Owner.passiveSystem.Remove(gearData.Passives[n]);
                }
            }
        }

        private void RemoveGearBuff() {
            if (gearData.Buffs == null) return;
            if (gearData.Buffs.Length == 0) return;

            for (int n = 0; n < gearData.Buffs.Length; n++) {
                if (gearData.Buffs[n] == BuffNames.None) continue;

                // Same check for buffs: only ones the owner still holds are removed.
                if (Owner.buffSystem.ContainsKey(gearData.Buffs[n])) {
                    Owner.buffSystem.Remove(gearData.Buffs[n]);
                }
            }
        }

        #region 액티브 기어

        /// <summary>
        /// Returns true when no entity exists, so ExecuteActiveGear can still spawn one on demand;
        /// otherwise the entity's TryActivate decides.
        /// </summary>
        public bool TryExecuteActiveGear() {
            if (ActiveGearEntity != null) {
                if (!ActiveGearEntity.TryActivate()) {
                    return false;
                }
            }
            return true;
        }

        public void ExecuteActiveGear() {
            LogInfo("액티브 기어 독립체를 실행합니다. {0}", LogString.ToLogString(GameApp.data.gear.ActiveGearName));
            // Spawns the entity on demand. If spawning is skipped because no active gear is set,
            // the entity stays null and nothing is activated.
            if (ActiveGearEntity == null) {
                SpawnActiveGearEntity();
                OnSpawnActiveGearEntity();
            }

            if (ActiveGearEntity != null) {
                ActiveGearEntity.Activate();
            }
        }

        /// <summary>
        /// Does nothing without an active gear or when an entity already exists. Otherwise it
        /// replaces gearData with the active gear's data and adds that gear's passives at level 1.
        /// </summary>
        private void SpawnActiveGearEntity() {
            if (GameApp.data.gear.ActiveGearName == GearNames.None) return;
            if (ActiveGearEntity != null) return;

            LogInfo("액티브 기어 독립체를 생성합니다. {0}", LogString.ToLogString(GameApp.data.gear.ActiveGearName));

            ActiveGearEntity = ResourceManager.SpawnActiveGearEntity(transform);
            gearData = JsonDataManager.FindGearDataClone(GameApp.data.gear.ActiveGearName);

            AddGearPassive(1);
        }

        /// <summary>
        /// Order matters: the owner and gear name are set before LoadData reads data, then the
        /// cooldown timer is stopped and the cached bar is attached and its count text refreshed.
        /// </summary>
        private void OnSpawnActiveGearEntity() {
            if (ActiveGearEntity != null) {
                LogInfo("생성된 액티브 기어 독립체를 초기화합니다. {0}", LogString.ToLogString(GameApp.data.gear.ActiveGearName));
                ActiveGearEntity.SetOwner(Owner);
                ActiveGearEntity.SetGearName(GameApp.data.gear.ActiveGearName);
                ActiveGearEntity.LoadData();
                ActiveGearEntity.OnLoadData();

                ActiveGearEntity.StopActiveGearCooldownTimer();

                ActiveGearEntity.SetCooldownProgressBar(cooldownProgressBar);
                ActiveGearEntity.UpdateCooldownProgressBarCountText();
            } else {
                LogWarning("설정된 액티브 기어 독립체가 없습니다. 액티브 기어 독립체를 초기화할 수 없습니다.  {0}", LogString.ToLogString(GameApp.data.gear.ActiveGearName));
            }
        }

        /// <summary>
        /// Deactivates before despawning, then clears the field so the next registration spawns a
        /// fresh entity.
        /// </summary>
        private void DespawnActiveGearEntity() {
            if (ActiveGearEntity != null) {
                LogInfo("액티브 기어 독립체를 삭제합니다. {0}", LogString.ToLogString(ActiveGearEntity.GearName));
                ActiveGearEntity.Deactivate();
                ActiveGearEntity.Despawn();
                ActiveGearEntity = null;
            }
        }

        public void StopActiveGearCooldownProgressbar() {
            if (ActiveGearEntity != null) {
                ActiveGearEntity.StopActiveGearCooldownTimer();
            }
        }

        /// <summary>
        /// Caches the bar for entities spawned later and also passes it to the current one.
        /// </summary>
        public void SetActiveGearCooldownProgressBar(UICooldownProgressBar progressBar) {
            cooldownProgressBar = progressBar;
            if (ActiveGearEntity != null) {
                ActiveGearEntity.SetCooldownProgressBar(progressBar);
                ActiveGearEntity.UpdateCooldownProgressBarCountText();
            }
        }

        public void SetCooldownReduction(float cooldownReduction) {
            if (ActiveGearEntity != null) {
                ActiveGearEntity.SetCooldownReduction(cooldownReduction);
            }
        }

        #endregion 액티브 기어

        /// <summary>
        /// Levels up every core of the booster's type. The first level-up text appears at once and
        /// each later one after 0.5 s × its index, so the third core (n = 2) waits 1.0 s. While
        /// this object is inactive in the hierarchy, the texts and their coroutines are skipped,
        /// but the levels still rise.
        /// </summary>
        private void Up1Core(int TID) {
            XCore[] cores = GetMyCores(TID);
            if (cores == null) return;

            for (int n = 0; n < cores.Length; n++) {
                LevelUpCore(cores[n].TID);
                if (ActiveInHierarchy) {
                    if (n == 0) {
                        SpawnCoreLevelupFloatyText(cores[n].TID, cores[n].Level);
                    }
                    else {
                        StartCoroutine(ProcessSpawnCoreLevelUpText(cores[n].TID, cores[n].Level, kCoreLevelUpTextIntervalTime * n));
                    }
                }
            }
        }

        /// <summary>
        /// Maps the three booster gears to their core types; any other gear returns null, so
        /// Up1Core does nothing.
        /// </summary>
        private XCore[] GetMyCores(int gearTID) {
            var enumGearTID = BitConvert.IntToEnum32<GearNames>(gearTID);
            switch (enumGearTID) {
                case GearNames.ElectricBooster: {
                        return GameApp.data.core.FindCoresByType(CoreTypes.Electric);
                    }
                case GearNames.IgnitionBooster: {
                        return GameApp.data.core.FindCoresByType(CoreTypes.Ignition);
                    }
                case GearNames.FrozenBooster: {
                        return GameApp.data.core.FindCoresByType(CoreTypes.Frozen);
                    }
            }
            return null;
        }

        private void LevelUpCore(int coreTID) {
            GameApp.data.core.LevelUp(coreTID);
        }

        private IEnumerator ProcessSpawnCoreLevelUpText(int tid, int level, float intervalTime) {
            yield return new WaitForSeconds(intervalTime);
            SpawnCoreLevelupFloatyText(tid, level);
        }

        /// <summary>
        /// Shows the core name with level + 1 of the passed level at the owner's state point.
        /// </summary>
        private void SpawnCoreLevelupFloatyText(int tid, int level) {
            string coreNmae = StringGetter.GetCoreName(tid);
            string coreLevel = StringGetter.GetColorLevel(level + 1);
            string floatyText = string.Format("+{0} {1}", coreNmae, coreLevel);
            XFloatyTextManager.Instance.SpawnContent(Owner.StatePoint, floatyText);
        }

        /// <summary>
        /// Routes these log lines through the Gear log category.
        /// </summary>
        private void LogInfo(string format, params System.Object[] args) {
            AssetManager.LogInfo(LogInfoTypes.Gear, format, args);
        }
        private void LogWarning(string format, params System.Object[] args) {
            AssetManager.LogWarning(LogInfoTypes.Gear, format, args);
        }
    }
}
