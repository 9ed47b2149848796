/*
 * Operating sends the next-stage command only while m_isOperated is clear; later calls do nothing.
 */
namespace ObmeRix
{
    public class HonkCarDriver : NPC
    {
        public override void Operate()
        {
            if (!m_isOperated)
            {
                base.Operate();
                GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
            }
        }
    }
}
