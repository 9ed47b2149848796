using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// 미션 발신자
    /// </summary>
    public class MissionSender : XBehaviour {
        public BattleMissions MissionName;
        /// <summary>
        /// Optional payload; when null the plain success message is sent instead.
        /// </summary>
        public int[] Arguments;

        /// <summary>
        /// 미션 성공 메세지 보내기
        /// </summary>
        public void SendMissionSuccess() {
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, MissionName);
        }

        /// <summary>
        /// 미션 성공 메세지 보내기 (아규먼트 추가)
        /// </summary>
        public void SendMissionSuccessWithArguments() {
            if (Arguments != null) {
                GlobalEvent<BattleMissions, int[]>.Send(GlobalEventType.UI_MISSION_SUCCESS_WITH_ARGUMENTS, MissionName, Arguments);
            } else {
                // Falls back to the plain event so listeners still hear about the success.
                GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, MissionName);
            }
        }

        /// <summary>
        /// 미션 실패 메세지 보내기
        /// </summary>
        public void SendMissionFailure() {
            GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_FAILURE, MissionName);
        }
    }
}
