/*
 * Turns the player's core data into effects on the owning character and runs its hyper core attack
 * entities. Global core events (added, removed, info changed) and the startup pass in Initialize
 * all go through TryReviseCore, which checks the TID against JSON core data. They are then mapped
 * onto buff and passive changes on Owner, followed by an animator and emission colour refresh. The
 * hyper core side keeps an ordered hitmark list and a dictionary of spawned entities keyed by
 * hitmark. ChangeAttackEntity fills both, TryExecuteHyperCore checks and pays for the first entry,
 * and ExecuteHyperCore activates an entry by its order.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class CoreSystem : XBehaviour
    {
        /// <summary>
        /// Character whose buff system, passive system, animator and renderer every core change
        /// acts on; spawned hyper core entities also take it as their owner.
        /// </summary>
        public PlayerCharacter Owner;
        /// <summary>
        /// Bar given to each newly spawned hyper core entity; replacing it through
        /// SetHyperCoreCooldownProgressbar affects later spawns and the current first entity only.
        /// </summary>
        public UICooldownProgressBar CooldownProgressBar;

        /// <summary> 작동시킬 Hyper Core Attack Entity의 이름들 </summary>
        public List<HitmarkNames> HyperCoreHitmarks = new List<HitmarkNames>();

        /// <summary> 작동시킬 Hyper Core Attack Entity들, 키값은 Hitmark 이름 </summary>
        public Dictionary<HitmarkNames, AttackEntity> HyperCoreEntities = new Dictionary<HitmarkNames, AttackEntity>();

        #region Private 함수

        /// <summary>
        /// Subscribes the three core event handlers; UnregisterGlobalEvent removes the same
        /// handlers with the same event types and argument signatures, so the two lists must be
        /// changed together.
        /// </summary>
        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<int, int, int>.Register(GlobalEventType.PLAYER_CORE_ADDED, OnPlayerCoreAdded);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_CORE_REMOVED, OnPlayerCoreRemoved);
            GlobalEvent<int, int, int>.Register(GlobalEventType.PLAYER_CORE_INFO_CHANGED, OnPlayerCoreInfoChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int, int, int>.Unregister(GlobalEventType.PLAYER_CORE_ADDED, OnPlayerCoreAdded);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CORE_REMOVED, OnPlayerCoreRemoved);
            GlobalEvent<int, int, int>.Unregister(GlobalEventType.PLAYER_CORE_INFO_CHANGED, OnPlayerCoreInfoChanged);
        }

        /// <summary>
        /// Replays every core already stored in the player data at startup. It uses InitializeCore
        /// rather than AddCore, so buffs whose time is Once are not granted again. TID 0 and TIDs
        /// missing from JSON data are skipped.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < GameApp.data.core.CoreCount; i++)
            {
                int key = GameApp.data.core.CoreKeys[i];
                XCore coreData = GameApp.data.core.Find(key);

                if (TryReviseCore(coreData.TID))
                {
                    InitializeCore(coreData.TID, coreData.Grade, coreData.Level);
                }
            }
        }

        /// <summary>
        /// Handler for a newly gained core; grade and level come straight from the event and are
        /// passed on unchanged.
        /// </summary>
        private void OnPlayerCoreAdded(int TID, int grade, int level)
        {
            if (TryReviseCore(TID))
            {
                AddCore(TID, grade, level);
            }
        }

        /// <summary>
        /// Handler for a lost core; only the TID is needed because buffs and passives are removed
        /// by name, whatever their level.
        /// </summary>
        private void OnPlayerCoreRemoved(int TID)
        {
            if (TryReviseCore(TID))
            {
                RemoveCore(TID);
            }
        }

        /// <summary>
        /// Handler for a grade or level change on a core the player already has; existing buffs and
        /// passives are replaced or levelled rather than added.
        /// </summary>
        private void OnPlayerCoreInfoChanged(int TID, int grade, int level)
        {
            if (TryReviseCore(TID))
            {
                UpgradeCore(TID, grade, level);
            }
        }

        /// <summary>
        /// Gate for every core path. TID 0 is treated as "no core" and rejected without a log. A
        /// non-zero TID with no JSON entry is rejected with an error, so no buff or passive work
        /// runs for it.
        /// </summary>
        private bool TryReviseCore(int tid)
        {
            if (tid == 0)
            {
                return false;
            }

            if (!JsonDataManager.ContainsKeyCoreData(tid))
            {
                Log.Error("Json Data에 등록되지 않은 core입니다. TID: {0}", tid);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Startup variant of AddCore: release passives are cleared first, then non-Once buffs and
        /// the core's passives are applied. The animator and emission refresh runs even if the
        /// clone lookup returns null.
        /// </summary>
        private void InitializeCore(int TID, int grade, int level)
        {
            CoreData coreData = JsonDataManager.FindCoreDataClone(TID);

            if (coreData != null)
            {
                RemoveCoreReleasePassive(coreData);
                AddCoreBuffWithOutOnce(coreData, grade, level);
                AddCorePassive(coreData, grade, level);
            }

            Owner.PlayerAnimator.UpdateAnimatorParameterWithCore();
            Owner.PlayerRenderer.UpdateRendererEmissionColorWithCore(TID);
        }

        /// <summary>
        /// The same sequence as InitializeCore, except that AddCoreBuff is used, so Once buffs are
        /// granted and buffs already present are levelled up.
        /// </summary>
        private void AddCore(int TID, int grade, int level)
        {
            CoreData coreData = JsonDataManager.FindCoreDataClone(TID);

            if (coreData != null)
            {
                LogInfo("코어를 추가합니다. {0}, Grade: {1}, Level: {2}", LogString.ToLogString(coreData.Name), grade, level);

                RemoveCoreReleasePassive(coreData);
                AddCoreBuff(coreData, grade, level);
                AddCorePassive(coreData, grade, level);
            }

            Owner.PlayerAnimator.UpdateAnimatorParameterWithCore();
            Owner.PlayerRenderer.UpdateRendererEmissionColorWithCore(TID);
        }

        /// <summary>
        /// Undoes a core: its buffs and passives are removed and visuals refreshed. Losing an
        /// Active-method core clears the hyper core hitmark list, while spawned entities stay in
        /// the dictionary. Linked cores are then removed from the player data one by one.
        /// </summary>
        private void RemoveCore(int TID)
        {
            CoreData coreData = JsonDataManager.FindCoreDataClone(TID);

            if (coreData == null)
            {
                return;
            }

            LogInfo("코어를 삭제합니다. {0}", LogString.ToLogString(coreData.Name));

            RemoveCoreBuff(coreData);
            RemoveCorePassive(coreData);

            Owner.PlayerAnimator.UpdateAnimatorParameterWithCore();
            Owner.PlayerRenderer.UpdateRendererEmissionColorWithCore(TID);

            if (coreData.CoreAttackMethod == CoreAttackMethods.Active)
            {
                ResetHyperCore();
            }

            // Walks LinkedCores until the first None entry, so entries after a None are ignored;
            // each linked value is cast to its TID for removal.
            for (int i = 0; i < coreData.LinkedCores.Length; i++)
            {
                if (coreData.LinkedCores[i] == CoreNames.None)
                {
                    break;
                }

                GameApp.data.core.Remove((int)(coreData.LinkedCores[i]));
            }
        }

        /// <summary>
        /// Only buffs and passives change here; unlike add and remove, no animator or emission
        /// refresh is made.
        /// </summary>
        private void UpgradeCore(int TID, int grade, int level)
        {
            CoreData coreData = JsonDataManager.FindCoreDataClone(TID);

            if (coreData != null)
            {
                LogInfo("코어를 갱신합니다. {0}, Grade: {1}, Level: {2}", LogString.ToLogString(coreData.Name), grade, level);

                ReplaceCoreBuff(coreData, grade, level);
                ReplaceCorePassive(coreData, grade, level);
            }
        }

        /// <summary>
        /// Adds each listed passive the owner lacks, stopping at the first None. A passive the
        /// owner already has keeps its current grade and level.
        /// </summary>
        private void AddCorePassive(CoreData coreData, int grade, int level)
        {
            if (coreData.Passives == null || coreData.Passives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < coreData.Passives.Length; i++)
            {
                if (coreData.Passives[i] == PassiveNames.None)
                {
                    break;
                }

                if (!Owner.passiveSystem.ContainsKey(coreData.Passives[i]))
                {
                    Owner.passiveSystem.Add(coreData.Passives[i], grade, level);
                }
            }
        }

        /// <summary>
        /// Stops at the first None entry. A buff the owner lacks is added at the core's grade and
        /// level; one it already has is levelled up once instead. For example, a buff shared by two
        /// cores is added by the first and levelled up by the second.
        /// </summary>
        private void AddCoreBuff(CoreData coreData, int grade, int level)
        {
            for (int i = 0; i < coreData.Buffs.Length; i++)
            {
                if (coreData.Buffs[i] == BuffNames.None)
                {
                    break;
                }

                if (!Owner.buffSystem.ContainsKey(coreData.Buffs[i]))
                {
                    Owner.buffSystem.Add(coreData.Buffs[i], grade, level);
                }
                else
                {
                    Owner.buffSystem.LevelUp(coreData.Buffs[i]);
                }
            }
        }

        /// <summary>
        /// Unlike AddCoreBuff, None entries are skipped rather than ending the loop. Buffs the
        /// owner already has and buffs whose JSON time is Once are left out, so only missing,
        /// non-Once buffs are added.
        /// </summary>
        private void AddCoreBuffWithOutOnce(CoreData coreData, int grade, int level)
        {
            for (int i = 0; i < coreData.Buffs.Length; i++)
            {
                if (coreData.Buffs[i] == BuffNames.None)
                {
                    continue;
                }

                if (Owner.buffSystem.ContainsKey(coreData.Buffs[i]))
                {
                    continue;
                }

                if (JsonDataManager.FindBuffDataClone(coreData.Buffs[i]).Time == BuffTimes.Once)
                {
                    continue;
                }

                if (!Owner.buffSystem.ContainsKey(coreData.Buffs[i]))
                {
                    Owner.buffSystem.Add(coreData.Buffs[i], grade, level);
                }
                else
                {
                    Owner.buffSystem.LevelUp(coreData.Buffs[i]);
                }
            }
        }

        /// <summary>
        /// Reapplies grade and level to passives the owner currently has, skipping None entries.
        /// Passives the owner lacks are not added here.
        /// </summary>
        private void ReplaceCorePassive(CoreData coreData, int grade, int level)
        {
            if (coreData.Passives == null || coreData.Passives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < coreData.Passives.Length; i++)
            {
                if (coreData.Passives[i] == PassiveNames.None)
                {
                    continue;
                }

                if (Owner.passiveSystem.ContainsKey(coreData.Passives[i]))
                {
                    Owner.passiveSystem.Replace(coreData.Passives[i], grade, level);
                }
            }
        }

        /// <summary>
        /// Each buff's JSON IsInheritLevel flag picks the path. Say a core goes to grade 2, level
        /// 3. An inheriting buff is added or replaced at (2, 3). A non-inheriting buff the owner
        /// lacks is added at (1, 1); if the owner already has it, it is levelled up once per change
        /// event.
        /// </summary>
        private void ReplaceCoreBuff(CoreData coreData, int grade, int level)
        {
            for (int i = 0; i < coreData.Buffs.Length; i++)
            {
                if (coreData.Buffs[i] == BuffNames.None)
                {
                    continue;
                }

                var buffData = JsonDataManager.FindBuffDataClone(coreData.Buffs[i]);

                if (!Owner.buffSystem.ContainsKey(coreData.Buffs[i]))
                {
                    if (buffData.IsInheritLevel)
                    {
                        Owner.buffSystem.Add(coreData.Buffs[i], grade, level);
                        LogInfo("코어 버프를 추가합니다. {0}, {1}, {2}, {3}",
                            LogString.ToLogString(coreData.Name), LogString.ToLogString(buffData.Name), grade, level);
                    }
                    else
                    {
                        Owner.buffSystem.Add(coreData.Buffs[i], 1, 1);
                        LogInfo("코어 버프를 추가합니다. {0}, {1}",
                            LogString.ToLogString(coreData.Name), LogString.ToLogString(buffData.Name));
                    }
                }
                else
                {
                    if (buffData.IsInheritLevel)
                    {
                        Owner.buffSystem.Replace(coreData.Buffs[i], grade, level);
                        LogInfo("코어 버프를 대체합니다. {0}, {1}, {2}, {3}",
                            LogString.ToLogString(coreData.Name), LogString.ToLogString(buffData.Name), grade, level);
                    }
                    else
                    {
                        Owner.buffSystem.LevelUp(coreData.Buffs[i]);
                        LogInfo("코어 버프를 업그레이드합니다. {0}, {1}",
                            LogString.ToLogString(coreData.Name), LogString.ToLogString(buffData.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Removes every listed passive the owner has, skipping None entries instead of stopping at
        /// them.
        /// </summary>
        private void RemoveCorePassive(CoreData coreData)
        {
            if (coreData.Passives == null || coreData.Passives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < coreData.Passives.Length; i++)
            {
                if (coreData.Passives[i] == PassiveNames.None)
                {
                    continue;
                }

                if (Owner.passiveSystem.ContainsKey(coreData.Passives[i]))
                {
                    Owner.passiveSystem.Remove(coreData.Passives[i]);
                }
            }
        }

        /// <summary>
        /// Clears the core's release passives before its own effects are applied; both
        /// InitializeCore and AddCore call it first.
        /// </summary>
        private void RemoveCoreReleasePassive(CoreData coreData)
        {
            if (coreData.ReleasePassives == null || coreData.ReleasePassives.Length == 0)
            {
                return;
            }

            for (int i = 0; i < coreData.ReleasePassives.Length; i++)
            {
                if (coreData.ReleasePassives[i] == PassiveNames.None)
                {
                    continue;
                }

                if (Owner.passiveSystem.ContainsKey(coreData.ReleasePassives[i]))
                {
                    Owner.passiveSystem.Remove(coreData.ReleasePassives[i]);
                }
            }
        }

        /// <summary>
        /// Removes each listed buff the owner has; levels stacked by LevelUp go with it in a single
        /// Remove.
        /// </summary>
        private void RemoveCoreBuff(CoreData coreData)
        {
            for (int i = 0; i < coreData.Buffs.Length; i++)
            {
                if (coreData.Buffs[i] == BuffNames.None)
                {
                    continue;
                }

                if (Owner.buffSystem.ContainsKey(coreData.Buffs[i]))
                {
                    Owner.buffSystem.Remove(coreData.Buffs[i]);
                }
            }
        }

        /// <summary> 하이퍼 코어를 사용한다. </summary>
        public bool TryExecuteHyperCore()
        {
            // First gate: the player data must hold at least one core whose attack method is
            // Active, whatever the hitmark list holds.
            if (!GameApp.data.core.ContainsMethod(CoreAttackMethods.Active))
            {
                LogWarning("하이퍼 코어를 가지고 있지 않습니다. 하이퍼 코어를 사용할 수 없습니다.");
                return false;
            }

            if (HyperCoreHitmarks.Count == 0)
            {
                LogWarning("하이퍼 코어가 설정되지 않았습니다. 하이퍼 코어를 사용할 수 없습니다.");
                return false;
            }

            // Only the first hitmark is checked for cooldown and mana, so a multi-hitmark hyper
            // core is paid for once through its first entity.
            HitmarkNames hitmarkName = HyperCoreHitmarks[0];

            if (!HyperCoreEntities.ContainsKey(hitmarkName))
            {
                LogWarning("하이퍼 코어의 Entity가 등록되지 않았습니다. 하이퍼 코어를 사용할 수 없습니다. {0}", LogString.ToNameLogString(hitmarkName));
                return false;
            }

            // Shows a floating cooldown warning to the player before refusing.
            if (HyperCoreEntities[hitmarkName].IsCooldown)
            {
                Owner.SpawnFloatyWarningText(WarningTypes.Cooldown);
                LogWarning("재사용 대기 중입니다. 하이퍼 코어를 사용할 수 없습니다. {0}", LogString.ToLogString(hitmarkName));
                return false;
            }

            // Checks mana through the entity, with its own floating text on failure; the cost is
            // taken only in the next step, after this check passes.
            if (!HyperCoreEntities[hitmarkName].TryManaCostWithFloatyText())
            {
                LogWarning("마나가 부족합니다. 하이퍼 코어를 사용할 수 없습니다. {0}", LogString.ToLogString(hitmarkName));
                return false;
            }

            // 마나가 충분하면 마나를 소모한다.
            HyperCoreEntities[hitmarkName].UseManaCost();
            // Success means the cost was paid; the entity is not activated here, which is left to
            // ExecuteHyperCore.
            return true;
        }

        /// <summary> 등록된 순서에 맞는 하이퍼 코어를 작동시킨다. </summary>
        public void ExecuteHyperCore(int order)
        {
            // An order past the end of the list does nothing, and a hitmark whose entity failed to
            // spawn is skipped quietly.
            if (HyperCoreHitmarks.Count <= order)
            {
                return;
            }

            HitmarkNames hitmarkName = HyperCoreHitmarks[order];
            if (HyperCoreEntities.ContainsKey(hitmarkName))
            {
                LogInfo("하이퍼 코어를 작동합니다. {0}", LogString.ToNameLogString(hitmarkName));
                HyperCoreEntities[hitmarkName].Activate();
            }
        }

        /// <summary> 하이퍼 코어 히트마크를 초기화한다. </summary>
        public void ResetHyperCore()
        {
            LogInfo("하이퍼 코어의 히트마크를 초기화합니다.");

            // Only the names are cleared; the entities stay in HyperCoreEntities, so a later
            // ChangeAttackEntity reuses them instead of spawning new ones.
            HyperCoreHitmarks.Clear();
        }

        #endregion Private 함수

        #region Core Hyper Attack Entity 제어 함수 - 조건과 독립체 유형에 따라 독립체를 생성한다.

        /// <summary> 하이퍼 코어를 변경한다. </summary>
        public void ChangeAttackEntity(HitmarkNames[] hitmarkNames)
        {
            LogInfo("하이퍼 코어를 대체합니다.");

            // The list is replaced wholesale and keeps the caller's order, so index 0 becomes the
            // hitmark used by TryExecuteHyperCore and CurrentAttackEntity.
            HyperCoreHitmarks.Clear();
            HyperCoreHitmarks.AddRange(hitmarkNames);

            // Missing entities are spawned; reused ones have any running cooldown stopped so the
            // new hyper core starts ready.
            for (int i = 0; i < hitmarkNames.Length; i++)
            {
                if (!HyperCoreEntities.ContainsKey(hitmarkNames[i]))
                {
                    SpawnHyperCoreEntity(hitmarkNames[i]);
                }
                else
                {
                    // 쿨타임이 있을 수 있으니 쿨타운 타이머를 중지한다.
                    HyperCoreEntities[hitmarkNames[i]].StopCooldownTimer();
                }
            }
        }

        /// <summary> 하이퍼 코어의 공격 독립체를 초기화한다. </summary>
        public void ResetAttackEntity()
        {
            LogInfo("하이퍼 코어를 공격 독립체를 초기화합니다.");

            // Every spawned entity is deactivated, and the dictionary is then cleared entirely.
            foreach (HitmarkNames hitmarkName in new List<HitmarkNames>(HyperCoreEntities.Keys))
            {
                DespawnHyperCoreEntity(hitmarkName);
            }

            HyperCoreEntities.Clear();
        }

        private void SpawnHyperCoreEntity(HitmarkNames hitmarkName)
        {
            // When the spawn returns null, nothing is stored; the hitmark can still sit in
            // HyperCoreHitmarks, and TryExecuteHyperCore then refuses with the unregistered-entity
            // warning.
            AttackEntity entity = ResourceManager.SpawnAttackEntity(Owner, hitmarkName, this.transform);
            if (entity != null)
            {
                // Attack Entity가 생성되면 초기화를 한다.
                entity.SetOwner(Owner);

                entity.HitmarkName = hitmarkName;
                entity.ParentType = AttackEntity.ParentTypes.Core;
                // Hyper core entities always start at level 1 and grade 1; core grade and level
                // are not passed to them.
                entity.SetLevel(1);
                entity.SetGrade(1);
                entity.Initialize();

                // Target-type entities get the owner's own vital as a target.
                if (entity is AttackTargetEntity)
                {
                    entity.AddTarget(Owner.MyVital);
                }

                // 하이퍼 코어의 UI 쿨타운 프로그래스바 등록
                entity.SetCooldownProgressBar(CooldownProgressBar);

                HyperCoreEntities.Add(hitmarkName, entity);

                LogInfo("하이퍼 코어 공격 독립체를 생성합니다. {0}", LogString.ToLogString(hitmarkName));
            }
        }

        /// <summary>
        /// Deactivates the entity and stops its cooldown but leaves it in the dictionary;
        /// ResetAttackEntity removes the entries afterwards.
        /// </summary>
        private void DespawnHyperCoreEntity(HitmarkNames hitmarkName)
        {
            if (HyperCoreEntities.ContainsKey(hitmarkName))
            {
                LogInfo("하이퍼 코어 공격 독립체를 비활성화합니다. {0}", LogString.ToLogString(hitmarkName));

                HyperCoreEntities[hitmarkName].Deactivate();
                HyperCoreEntities[hitmarkName].StopCooldownTimer();
            }
        }

        /// <summary> 하이퍼 코어 스킬에 쿨타임 감소를 적용한다. [0 ~ 1] </summary>
        public void ReduceHyperCoreCooldown(float cooldownReduction)
        {
            // Applies only to entities named in the current hitmark list; entities left in the
            // dictionary after ResetHyperCore are not touched.
            for (int i = 0; i < HyperCoreHitmarks.Count; i++)
            {
                HitmarkNames hitmarkName = HyperCoreHitmarks[i];

                if (HyperCoreEntities.ContainsKey(hitmarkName))
                {
                    HyperCoreEntities[hitmarkName].ReduceCooldown(cooldownReduction);
                }
            }
        }

        /// <summary> 하이퍼 코어 스킬에 쿨타임 감소를 적용한다. [0 ~ 1] </summary>
        public void SetHyperCoreCooldownReduction(float cooldownReduction)
        {
            // Walks the same current hitmark list as ReduceHyperCoreCooldown, but calls
            // SetCooldownReduction on each entity instead of ReduceCooldown.
            for (int i = 0; i < HyperCoreHitmarks.Count; i++)
            {
                HitmarkNames hitmarkName = HyperCoreHitmarks[i];

                if (HyperCoreEntities.ContainsKey(hitmarkName))
                {
                    HyperCoreEntities[hitmarkName].SetCooldownReduction(cooldownReduction);
                }
            }
        }

        /// <summary> 하이퍼 코어의 쿨타임 ProgressBar를 설정한다. (UI: 재사용 대기 표시기를 설정) </summary>
        /// <remarks> 임시 또는 영구적으로 프로그래스바의 교체가 필요할 수 있다. </remarks>
        public void SetHyperCoreCooldownProgressbar(UICooldownProgressBar progressBar)
        {
            // The field is stored first so that entities spawned later also get this bar.
            CooldownProgressBar = progressBar;

            // Of the live entities, only the first hitmark's one is switched to the new bar; the
            // others keep the bar they were spawned with.
            if (HyperCoreHitmarks.Count > 0)
            {
                HitmarkNames firstHitmarkName = HyperCoreHitmarks[0];
                if (HyperCoreEntities.ContainsKey(firstHitmarkName))
                {
                    HyperCoreEntities[firstHitmarkName].SetCooldownProgressBar(progressBar);
                }
            }
        }

        #endregion Core Hyper Attack Entity 제어 함수

        #region Log Public 함수

        /// <summary>
        /// Routes messages to the asset manager under the Core log category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.Core, format, args);
        }

        /// <summary>
        /// Same routing as LogInfo, at warning level.
        /// </summary>
        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Core, format, args);
        }

        #endregion Log Public 함수

        #region Public Propertys

        /// <summary> 먼저 등록된 하이퍼 코어 히트마크의 독립체 </summary>
        public AttackEntity CurrentAttackEntity
        {
            get
            {
                // Null when no hitmark is set or when the first hitmark has no spawned entity.
                if (HyperCoreHitmarks.Count > 0 && HyperCoreEntities.ContainsKey(HyperCoreHitmarks[0]))
                {
                    return HyperCoreEntities[HyperCoreHitmarks[0]];
                }

                return null;
            }
        }

        #endregion Public Propertys
    }
}
