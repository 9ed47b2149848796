/*
 * Armstrong in the aircraft holds a linked stage teleport back until the player has heard his next
 * pending tutorial. That tutorial is one of three, in order, each tied to clearing a particular
 * stage. When the player spawns and a pending tutorial's stage is already cleared, the teleport is
 * locked and an exclamation marker shown. Otherwise the teleport spawns at once. SetupTalkBox
 * picks the conversation for the first tutorial that is both unfinished and unlocked by its stage.
 * OnCloseTalkbox completes every such tutorial, then unlocks and spawns the teleport.
 */
using ObmeRix.UI;

namespace ObmeRix
{
    public class ArmstrongInAircraft : NPC
    {
        /// <summary>
        /// The teleport may be left unassigned; every teleport helper below checks it for null
        /// first.
        /// </summary>
        public StageTeleport LinkedStageTeleport;     // 연결된 스테이지 포탈

        #region Event Methods

        protected override void OnPlayerCharacterSpawned()
        {
            if (CheckNotSpawnTeleport())
            {
                LockTeleport();
                SpawnExclamation();
                return;
            }
            else
            {
                SpawnTeleport();
            }
        }

        /// <summary>
        /// Only the first unfinished tutorial in order decides the result. For example, if
        /// GetOffAircraft is unfinished and Stage_01_04 is not cleared, this returns false without
        /// looking at the later tutorials.
        /// </summary>
        private bool CheckNotSpawnTeleport()
        {
            if (!CheckCompleteTutorial(TutorialNames.GetOffAircraft))
            {
                return GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_04);
            }
            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage200))
            {
                return GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_Boss);
            }
            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage204))
            {
                return GameApp.data.stage.CheckClearedStage(StageNames.Stage_02_04);
            }
            return false;
        }

        protected override bool SetupTalkBox(bool isCompleted)
        {
            // The three checks run in the same order as CheckNotSpawnTeleport, but here an
            // unfinished tutorial whose stage is not cleared falls through to the next check.
            if (!CheckCompleteTutorial(TutorialNames.GetOffAircraft) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_04))
            {
                return UITalkBox.Instance.Setup(NpcName, TutorialNames.GetOffAircraft, isCompleted, Affinity);
            }
            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage200) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_Boss))
            {
                return UITalkBox.Instance.Setup(NpcName, TutorialNames.MeetArmstrongClearedStage200, isCompleted, Affinity);
            }
            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage204) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_02_04))
            {
                return UITalkBox.Instance.Setup(NpcName, TutorialNames.MeetArmstrongClearedStage204, isCompleted, Affinity);
            }
            // When no tutorial is both pending and unlocked, the talk box opens with
            // TutorialNames.None.
            return UITalkBox.Instance.Setup(NpcName, TutorialNames.None, isCompleted, Affinity);
        }

        protected override void OnCloseTalkbox()
        {
            base.OnCloseTalkbox();

            // Each condition is checked on its own, so one close can complete several tutorials
            // whose stages are all cleared.
            if (!CheckCompleteTutorial(TutorialNames.GetOffAircraft) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_04))
            {
                CompleteTutorial(TutorialNames.GetOffAircraft);
            }

            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage200) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_Boss))
            {
                CompleteTutorial(TutorialNames.MeetArmstrongClearedStage200);
            }

            if (!CheckCompleteTutorial(TutorialNames.MeetArmstrongClearedStage204) && GameApp.data.stage.CheckClearedStage(StageNames.Stage_02_04))
            {
                CompleteTutorial(TutorialNames.MeetArmstrongClearedStage204);
            }

            // These steps run on every close, so the teleport is unlocked and spawned after any
            // conversation.
            DespawnExclamation();
            DespawnTalkInteraction();
            UnlockTeleport();
            SpawnTeleport();
        }

        #endregion Event Methods

        #region Teleport

        private void LockTeleport()
        {
            if (LinkedStageTeleport != null)
            {
                LinkedStageTeleport.Lock();
            }
        }

        private void UnlockTeleport()
        {
            if (LinkedStageTeleport != null)
            {
                LinkedStageTeleport.Unlock();
            }
        }

        private void SpawnTeleport()
        {
            if (LinkedStageTeleport != null)
            {
                LinkedStageTeleport.Spawn();
            }
        }

        #endregion Teleport
    }
}
