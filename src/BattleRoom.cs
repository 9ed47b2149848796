/*
 * Plain room whose battle start runs the base start and then begins its wave.
 */
namespace ObmeRix
{
    public class BattleRoom : XRoom
    {
        public override void StartBattle()
        {
            base.StartBattle();

            StartWave();
        }
    }
}
