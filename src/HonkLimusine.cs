/*
 * A map object that unlocks itself when its spawn animation ends. On its first operation it sends
 * COMMAND_MOVE_CUSTOM_STAGE with the HonkCar stage id.
 */
namespace ObmeRix {
    public class HonkLimusine : MapObject {
        public override void OnAnimatorSpawnStateExit() {
            base.OnAnimatorSpawnStateExit();
            Unlock();
        }

        public override void Operate() {
            if (IsOperated == false) {
                base.Operate();
                int sid = BitConvert.Enum32ToInt(StageNames.HonkCar);
                GlobalEvent<int>.Send(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, sid);
            }
        }

        public override void Lock() {
            // Lock and Unlock return early when the state would not change, so repeated calls do
            // not replay the animator or sensor transitions or the unlock sound.
            if (m_isLocked) {
                return;
            }

            base.Lock();
            if (m_sensor != null) {
                m_sensor.Lock();
            }
        }

        public override void Unlock() {
            if (!m_isLocked) {
                return;
            }

            base.Unlock();
            if (m_sensor != null) {
                m_sensor.Unlock();
            }
        }

    }
}
