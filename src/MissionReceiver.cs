/*
 * Forwards mission results broadcast as global events to scene callbacks: when a success or
 * failure event names the same mission as MissionName, the matching XEvent is invoked.
 * Registration and removal go through the base class hooks.
 */
using UnityEngine;

// 이벤트 전달자
namespace ObmeRix {
    /// <summary>
    /// 미션 수신자
    /// </summary>
    public class MissionReceiver : XBehaviour {
        public BattleMissions MissionName;

        /// <summary> 메세지 수신 이벤트 </summary>
        public XEvent OnSuccessCallback;
        public XEvent OnFailureCallback;

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_SUCCESS, OnMissionSuccess);
            GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_FAILURE, OnMissionFailure);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_SUCCESS, OnMissionSuccess);
            GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_FAILURE, OnMissionFailure);
        }

        private void OnMissionSuccess(BattleMissions mission) {
            // Events for other missions are ignored, and a callback that is not assigned is
            // skipped by the null-conditional call.
            if (MissionName == mission) {
                OnSuccessCallback?.Invoke();
            }
        }

        private void OnMissionFailure(BattleMissions mission) {
            if (MissionName == mission) {
                OnFailureCallback?.Invoke();
            }
        }
    }
}
