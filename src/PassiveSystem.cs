/*
 * Keeps a character's passives as PassiveEntity components under this object, indexed by an
 * integer TID converted from PassiveNames. Entities already present as children at init are locked
 * and registered; Replace later unlocks and activates them. Add spawns and activates new entities
 * for passives not yet registered. The dictionary gives lookup by TID and the list keeps insertion
 * order for ExecuteAll and Initialize, so every add and remove updates both.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public class PassiveSystem : XBehaviour {
        #region Fields

        /// <summary>
        /// Lookup by TID. It must hold the same keys as m_passiveTIDs.
        /// </summary>
        protected Dictionary<int, PassiveEntity> m_passives = new Dictionary<int, PassiveEntity>();
        protected List<int> m_passiveTIDs = new List<int>();

        protected Character m_owner;

        #endregion Fields

        #region Methods

        protected override void OnInit() {
            base.OnInit();

            // The owner comes from the first Character found above this object. Entities spawned
            // or unlocked later are given this owner.
            m_owner = this.FindFirstParentCompnent<Character>();

            PassiveEntity[] passiveEntities = GetComponentsInChildren<PassiveEntity>();
            if (passiveEntities != null && passiveEntities.Length > 0) {
                for (int i = 0; i < passiveEntities.Length; i++) {
                    passiveEntities[i].Lock();
                    passiveEntities[i].LoadData();
                    m_passiveTIDs.Add(passiveEntities[i].TID);
                    // Dictionary.Add throws on a duplicate key, so two child entities with the
                    // same TID would stop initialisation.
                    m_passives.Add(passiveEntities[i].TID, passiveEntities[i]);
                }
            }
        }

        public bool ContainsKey(PassiveNames passiveName) {
            return ContainsKey(BitConvert.Enum32ToInt(passiveName));
        }

        public bool ContainsKey(int passiveTID) {
            return m_passives.ContainsKey(passiveTID);
        }

        public void Add(PassiveNames passiveName, int grade, int level) {
            LogInfo("패시브를 추가합니다. {0}, Grade:{1}, Level:{2}", LogString.ToLogString(passiveName), grade, level);
            Add(BitConvert.Enum32ToInt(passiveName), grade, level);
        }

        private void Add(int passiveTID, int grade, int level) {
            // TID 0 is ignored before any lookup.
            if (passiveTID == 0) {
                return;
            }

            if (ContainsKey(passiveTID)) {
                LogWarning("등록된 패시브는 추가하지 않습니다. {0}", LogString.ToLogString(BitConvert.IntToEnum32<PassiveNames>(passiveTID)));
                return;
            }

            SpawnEntity(passiveTID, grade, level);
        }

        public void Replace(int passiveTID, int grade, int level) {
            if (ContainsKey(passiveTID)) {
                // A locked entity (one pre-placed at init) is unlocked and activated with the
                // given grade and level instead of being replaced. An unregistered TID is ignored
                // silently.
                if (m_passives[passiveTID].CheckLock()) {
                    UnlockEntity(passiveTID, grade, level);
                    return;
                }

                m_passives[passiveTID].Replace(grade, level);
                LogInfo("패시브를 변경합니다. {0}, Grade:{1}, Level:{2}", LogString.ToLogString(BitConvert.IntToEnum32<PassiveNames>(passiveTID)), grade, level);
            }
        }

        public void Replace(PassiveNames passiveName, int grade, int level) {
            Replace(BitConvert.Enum32ToInt(passiveName), grade, level);
        }

        public void LevelUp(int passiveTID) {
            // Grade is always passed as 1. The indexer throws KeyNotFoundException if the passive
            // is not registered.
            Replace(passiveTID, 1, m_passives[passiveTID].Level + 1);
        }

        public void LevelUp(PassiveNames passiveName) {
            LevelUp(BitConvert.Enum32ToInt(passiveName));
        }

        public void Remove(PassiveNames passiveName) {
            LogInfo("패시브를 삭제합니다. {0}", LogString.ToLogString(passiveName));
            Remove(BitConvert.Enum32ToInt(passiveName));
        }

        private void Remove(int passiveTID) {
            if (ContainsKey(passiveTID)) {
                // Deactivated is called first, then the TID leaves both collections so they stay
                // in step.
                m_passives[passiveTID].Deactivated();
                m_passives.Remove(passiveTID);
                m_passiveTIDs.Remove(passiveTID);
            } else {
                Log.Error("등록되지 않은 패시브는 삭제할 수 없습니다. {0}", LogString.ToLogString(BitConvert.IntToEnum32<PassiveNames>(passiveTID)));
            }
        }

        public void Clear() {
            if (transform == null) {
                return;
            }

            // Deactivates every PassiveEntity among the direct children, registered or not, then
            // empties both collections. The entities are not destroyed here.
            for (int i = 0; i < transform.childCount; i++) {
                PassiveEntity passiveEntity = transform.GetChild(i).GetComponent<PassiveEntity>();
                if (passiveEntity != null) {
                    passiveEntity.Deactivated();
                }
            }
            LogInfo("{0}의 모든 패시브를 초기화합니다.", LogString.ToLogString(m_owner.Name));

            m_passives.Clear();
            m_passiveTIDs.Clear();
        }

        public bool TryExecute(PassiveNames passiveName) {
            int passiveTID = BitConvert.Enum32ToInt(passiveName);
            // Short-circuits, so the entity's TryExecuteExtern runs only for a registered,
            // non-null entry.
            return m_passives.ContainsKey(passiveTID) && m_passives[passiveTID] != null && m_passives[passiveTID].TryExecuteExtern();
        }

        public void Execute(PassiveNames passiveName) {
            int passiveTID = BitConvert.Enum32ToInt(passiveName);
            Execute(passiveTID);
        }

        public void Execute(int passiveTID) {
            if (m_passives.ContainsKey(passiveTID) && m_passives[passiveTID] != null) {
                m_passives[passiveTID].ExecuteTrigger(PassiveTriggerConditions.Activated);
            }
        }

        public void ExecuteAll() {
            for (int i = 0; i < m_passiveTIDs.Count; i++) {
                int passiveTID = m_passiveTIDs[i];
                // Runs in the order the passives were registered.
                m_passives[passiveTID].ExecuteTrigger(PassiveTriggerConditions.Activated);
            }
        }

        public void Initialize() {

            int passiveTID = 0;
            for (int i = 0; i < m_passiveTIDs.Count; i++) {
                passiveTID = m_passiveTIDs[i];
                if (ContainsKey(passiveTID)) {
                    m_passives[passiveTID].InitializeAttackEntity();
                }
            }
        }

        public void UseCharge(Vital target, AttackMethods attackMethod) {
            // Iterating a copy of the values lets DoChargeAttack add or remove passives without
            // breaking the loop, since a Dictionary cannot be changed while it is being
            // enumerated.
            PassiveEntity[] passives = System.Linq.Enumerable.ToArray(m_passives.Values);
            for (int i = 0; i < passives.Length; i++) {
                passives[i].DoChargeAttack(attackMethod);
            }
        }

        private void SpawnEntity(int passiveTID, int grade, int level) {
            var data = JsonDataManager.FindPassiveDataClone(passiveTID);
            if (data == null) {
                return;
            }

            if (!m_passiveTIDs.Contains(passiveTID)) {
                // Owner, grade and level are set before Unlock, the TID before LoadData, and
                // Activated last, so the entity has its settings and data when it activates.
                // Registration follows.
                var entity = ResourceManager.SpawnPassiveEntity(transform);

                entity.SetOwner(m_owner);
                entity.SetGrade(grade);
                entity.SetLevel(level);

                entity.Unlock();

                entity.TID = passiveTID;
                entity.LoadData();
                entity.Activated();

                m_passives.Add(passiveTID, entity);
                m_passiveTIDs.Add(passiveTID);
            }
        }

        /// <summary>
        /// Follows the same order as SpawnEntity for a pre-placed entity, without reloading data,
        /// since OnInit already loaded it.
        /// </summary>
        private void UnlockEntity(int passiveTID, int grade, int level) {
            m_passives[passiveTID].SetOwner(m_owner);
            m_passives[passiveTID].SetGrade(grade);
            m_passives[passiveTID].SetLevel(level);
            m_passives[passiveTID].Unlock();

            m_passives[passiveTID].Activated();
        }

        private void LogInfo(string format, params object[] args) {
            AssetManager.LogInfo(LogInfoTypes.Passive, format, args);
        }

        private void LogWarning(string format, params object[] args) {
            AssetManager.LogWarning(LogInfoTypes.Passive, format, args);
        }

        #endregion Methods
    }
}
