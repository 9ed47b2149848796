/*
 * Tracks a passive's charge cycle. Once started, a coroutine adds one charge every charge-time
 * seconds until the passive's maximum, spawning a stacked visual effect and optional text per
 * charge, then marks the passive charged. SetPassiveData must run before the other members because
 * nearly all of them read m_passiveData, and SetLevel feeds the charge time that StartCharge
 * computes. RemoveCharge consumes the oldest effect when a matching attack lands. ResetCharge
 * stops the coroutine and zeroes the flags and count so StartCharge can run again.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix {
    public class PassiveCharge : XBehaviour {
        #region Fields

        public bool UseCharge = false;
        public bool IsCharging = false;
        public bool IsCharged = false;
        public int ChargeCount = 0;

        private int m_level;
        private PassiveData m_passiveData;

        private Coroutine m_chargeCoroutine;
        /// <summary>
        /// Spawned effects in spawn order. Index 0 is the oldest, which RemoveChargingFX removes
        /// first.
        /// </summary>
        [SerializeField]
        private List<AutoDespawn> m_chargingFXs = new List<AutoDespawn>();

        #endregion Fields

        #region Methods

        public void SetLevel(int level) {
            m_level = level;
        }
        public void SetPassiveData(PassiveData data) {
            m_passiveData = data;
            UseCharge = m_passiveData.UseCharge;
        }
        /// <summary>
        /// Returns Vector3.zero when the index is past the end of the list, so callers cannot tell
        /// a missing effect from one sitting at the origin.
        /// </summary>
        public Vector3 GetChargingFXPosition(int index) {
            if (m_chargingFXs != null) {
                if (m_chargingFXs.Count > index) {
                    return m_chargingFXs[index].position;
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Reports only whether the data enables charging; it changes no state.
        /// </summary>
        public bool TryCharge() {
            return m_passiveData.UseCharge;
        }
        public void ResetCharge() {
            if (m_chargeCoroutine != null) {
                StopCoroutine(m_chargeCoroutine);
                m_chargeCoroutine = null;
            }
            IsCharging = false;
            IsCharged = false;
            ChargeCount = 0;
                  LogInfo("패시브의 충전을 초기화합니다. {0}.", LogString.ToLogString(m_passiveData.Name));
              }
        /// <summary>
        /// Starts only when charging is enabled and the passive is neither charging nor already
        /// charged. A charged passive therefore stays idle until ResetCharge clears IsCharged.
        /// </summary>
        public void StartCharge() {
            if (UseCharge) {
                if (!IsCharging) {
                    if (!IsCharged) {
                        IsCharging = true;
                        IsCharged = false;
                        float duration = PassiveEx.GetPassiveChargeValue(m_passiveData, m_level);
                        LogInfo("패시브의 충전을 시작합니다. {0}. Duration: {1}", LogString.ToLogString(m_passiveData.Name), duration);
                        m_chargeCoroutine = StartCoroutine(ProcessCharge(duration));
                    }
                }
            }
        }
        public void AddCharge() {
            // Clamped to the data's maximum. With a maximum of 3 and a count of 3, the count stays
            // 3, though an effect and text are still spawned.
            ChargeCount = Mathf.Clamp(ChargeCount + 1, 0, m_passiveData.ChargeMaxCount);
            LogInfo("패시브의 충전 횟수를 추가합니다. {0}. Count: {1}/{2}",
                LogString.ToLogString(m_passiveData.Name), ChargeCount, m_passiveData.ChargeMaxCount);

            SpawnChargeVFX();
            SpawnChargeText();
        }
        private void SpawnChargeVFX() {
            string fxName = m_passiveData.ChargeFX;
            if (!string.IsNullOrEmpty(fxName)) {
                AutoDespawn autoDespawn = ResourceManager.SpawnVFX(fxName, transform, false);
                if (autoDespawn != null) {
                    if (autoDespawn.FollowObject != null) {
                        // The offset is the number of effects spawned before this one, so the
                        // first gets 0, the second 1, and so on, spacing them apart.
                        autoDespawn.FollowObject.SetOffset(m_chargingFXs.Count);
                    }
                    m_chargingFXs.Add(autoDespawn);
                }
            }
        }
        private void SpawnChargeText() {
            if (m_passiveData.UseChargeText) {
                string content = JsonDataManager.FindStringClone("Charge");
                XFloatyTextManager.Instance.SpawnContent(transform, content);
            }
        }
        public void CompleteCharge() {
            IsCharging = false;
            IsCharged = true;
            LogInfo("패시브의 충전이 완료되었습니다. {0}.", LogString.ToLogString(m_passiveData.Name));
        }
        public void RemoveCharge(AttackMethods attackMethod) {
            if (!UseCharge) {
                return;
            }
            if (!IsCharged) {
                return;
            }
            // 충전 공격 방식이 일치하지 않으면 건넵니다.
            if (m_passiveData.AppliedAttackMethod != attackMethod) {
                return;
            }
            // 이미 다음 충전을 시작했다면 건넵니다.
            if (m_chargeCoroutine != null) {
                return;
            }
            // Only the effect list and text change here. ChargeCount and IsCharged stay as they
            // are until ResetCharge.
            RemoveChargingFX();
            SpawnFloatyStateText();
        }
        private void RemoveChargingFX() {
            if (m_chargingFXs == null) {
                return;
            }

            if (m_chargingFXs.Count == 0) {
                return;
            }

            m_chargingFXs[0].ForceDespawn();
            m_chargingFXs.RemoveAt(0);
            LogInfo("패시브의 충전 FX를 삭제합니다. {0}.", LogString.ToLogString(m_passiveData.Name));
        }

        /// <summary>
        /// Despawns every effect and empties the list without touching the count or flags.
        /// </summary>
        public void ClearChargingFX() {
            if (m_chargingFXs != null) {
                for (int i = 0; i < m_chargingFXs.Count; i++) {
                    m_chargingFXs[i].ForceDespawn();
                }
                m_chargingFXs.Clear();
            }
        }
        private void SpawnFloatyStateText() {
            if (m_passiveData.UseChargeText) {
                // The text is shown on the player character, whichever object owns this component.
                CharacterManager.playerCharacter.SpawnFloatyStateTextWithKey("ChargeAttack");
            }
        }

        /// <summary>
        /// If the count already meets the maximum, the loop is skipped and the charge completes at
        /// once. Otherwise, with duration 2 and maximum 3, charges land at 2, 4 and 6 seconds, then
        /// CompleteCharge runs.
        /// </summary>
        public IEnumerator ProcessCharge(float duration) {
            while (ChargeCount < m_passiveData.ChargeMaxCount) {
                yield return new WaitForSeconds(duration);
                AddCharge();
            }

            CompleteCharge();
                  m_chargeCoroutine = null;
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
