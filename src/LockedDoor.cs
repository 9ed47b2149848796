/*
 * A door whose lock state is set at each stage start: unlocked if the progress reward has been
 * taken, locked otherwise. Unlocking operates the door at once unless UseManualOperation is set.
 * When the operate animation ends, its box collider is disabled before Operated runs.
 */
using UnityEngine;

namespace ObmeRix {
    public class LockedDoor : MapObject {
        public bool UseManualOperation;

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        private void OnStageStarted() {
            if (GameApp.data.progress.IsGetReward) {
                Unlock();
            }
            else {
                Lock();
            }
        }

        #region Lock

        /// <summary>
        /// Unlike the base, locking also removes the sensor's interaction prompt. The base
        /// guard-free Lock runs on every call.
        /// </summary>
        public override void Lock() {
            base.Lock();

            if (m_sensor != null) {
                m_sensor.Lock();
                m_sensor.DespawnInteraction();
            }
        }

        public override void OnEnterPlayerSensor() {
            base.OnEnterPlayerSensor();
        }
        #endregion Lock


        #region Unlock
        public override void Unlock() {
            base.Unlock();

            if (m_sensor != null) {
                m_sensor.Unlock();
            }

            if (UseManualOperation == false) {
                Operate();
            }
        }

        #endregion Unlock

        #region Operated

        /// <summary>
        /// Does not call the base, so a linked m_anotherMapObject does not receive this event from
        /// a door.
        /// </summary>
        public override void OnAnimatorOperateStateExit() {
            if (m_boxCollider2D != null) {
                m_boxCollider2D.enabled = false;
            }
            Operated();
        }

        #endregion Operated
    }
}
