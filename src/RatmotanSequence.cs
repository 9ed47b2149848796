/*
 * Battle sequence whose end also moves on: after the end callback it schedules the next-stage
 * command on a 7.0 timer once KillRatmotan is complete, otherwise the custom-stage command for
 * Stage_01_Boss_Cinematic on a 2.0 timer.
 */
using UnityEngine;

namespace ObmeRix
{
    public class RatmotanSequence : BattleSequence
    {
        public override void CallEndSequenceCallback()
        {
            base.CallEndSequenceCallback();

            if (GameApp.data.tutorial.IsComplete(TutorialNames.KillRatmotan))
            {
                // This timer starts alongside the base callback's own delay, not after it.
                CoroutineNextTimer(7.0f, MoveNextStage);
            }
            else
            {
                CoroutineNextTimer(2.0f, MoveCustomStage);
            }
        }

        private void MoveNextStage()
        {
            GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
        }

        private void MoveCustomStage()
        {
            int theStageNum = BitConvert.Enum32ToInt(StageNames.Stage_01_Boss_Cinematic);
            GlobalEvent<int>.Send(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, theStageNum);
        }
    }
}
