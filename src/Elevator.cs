/*
 * A map object that unlocks itself, and its sensor, as soon as it spawns, and asks the game to
 * move to the next stage when its operate animation state exits. Lock and Unlock pass the same
 * state on to the sensor when one is present.
 */
namespace ObmeRix
{
    public class Elevator : MapObject
    {
        public override void Spawn()
        {
            base.Spawn();
            Unlock();
        }

        public override void OnAnimatorOperateStateExit()
        {
            base.OnAnimatorOperateStateExit();
            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
        }

        public override void Lock()
        {
            base.Lock();

            if (m_sensor != null)
            {
                m_sensor.Lock();
            }
        }

        public override void Unlock()
        {
            base.Unlock();

            if (m_sensor != null)
            {
                m_sensor.Unlock();
            }
        }
    }
}
