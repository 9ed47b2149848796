/*
 * Sends a command to move to a custom stage, optionally after DelayTimeForMoveStage, choosing
 * between two stages by whether ConditionTutorial is complete. Before the move, if the current
 * stage is the configured game-clear stage, the in-game data is removed.
 */
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;

namespace ObmeRix
{
    public class CustomStageMover : XBehaviour
    {
        public float DelayTimeForMoveStage;
        public TutorialNames ConditionTutorial;
        public StageNames StageNameWithNotTutorial;
        public StageNames StageNameWithTutorial;

        public string ConditionTutorialString;
        public string StageNameWithNotTutorialString;
        public string StageNameWithTutorialString;

        public void MoveStage()
        {
            // A delay that is approximately zero moves the stage within this call; any other delay
            // is scheduled through CoroutineNextTimer.
            if (Mathf.Approximately(0.0f, DelayTimeForMoveStage))
            {
                MoveStageImmediately();
            }
            else
            {
                CoroutineNextTimer(DelayTimeForMoveStage, MoveStageImmediately);
            }
        }

        private void MoveStageImmediately()
        {
            if (TryGameClear())
            {
                GameClear();
            }

            int theStageNum;
            // A completed tutorial selects StageNameWithTutorial, otherwise
            // StageNameWithNotTutorial; the enum is converted to an int for the event payload.
            if (GameApp.data.tutorial.IsComplete(ConditionTutorial))
            {
                theStageNum = BitConvert.Enum32ToInt(StageNameWithTutorial);
            }
            else
            {
                theStageNum = BitConvert.Enum32ToInt(StageNameWithNotTutorial);
            }

            GlobalEvent<int>.Send(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, theStageNum);
        }

        private bool TryGameClear()
        {
            int currentStageTID = GameApp.data.stage.CurrentStageTID;
            // The clear stage comes from the game constant table, so it can change without
            // touching this component.
            int gameClearStageTID = JsonDataManager.FindGameConstantValueToInt(GameConstantNames.DEFAULT_GAME_CLEAR_STAGE_TID);

            return currentStageTID == gameClearStageTID;
        }

        private void GameClear()
        {
            GameApp.data.RemoveIngameData();
        }
    }
}
