/*
 * Annihilate-type room: starting a battle begins its wave at once and announces stage battle start
 * and end through global events.
 */
using UnityEngine;

namespace ObmeRix
{
    public class AnnihilateRoom : XRoom
    {
        public override BattleTypes BattleType => BattleTypes.Annihilate;

        public override void StartBattle()
        {
            base.StartBattle();

            StartWave();

            // Runs right after StartWave, so the stage battle-start event is sent once the wave is
            // already running.
            StartedBattle();
        }

        public override void StartedBattle()
        {
            base.StartedBattle();

            SendGlobalEventOnStageBattleStart();
        }

        public override void EndBattle()
        {
            base.EndBattle();

            SendGlobalEventOnStageBattleEnd();
        }
    }
}
