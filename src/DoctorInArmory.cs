/*
 * The Doctor in the armory opens the Difficulty dialog when operated. His interaction is always
 * available and talking never is. An exclamation marker is shown only after the stage named by the
 * DEFAULT_GAME_CLEAR_STAGE_TID constant is cleared, and only until the Difficulty dialog has been
 * opened once.
 */
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class DoctorInArmory : NPC
    {
        public override NpcNames NpcName { get { return NpcNames.Doctor; } }
        public override TutorialNames TutorialName { get { return TutorialNames.None; } }

        #region Event Methods

        public override void Operate()
        {
            base.Operate();

            OpenDialog();

            // The tutorial is recorded as soon as the dialog opens.
            CompleteTutorial(TutorialNames.OpenDialogDifficulty);
        }

        public override void Operated()
        {
            base.Operated();

            // Clearing the flag lets the dialog be reopened by the next operate.
            m_isOperated = false;
            DespawnExclamation();
        }

        #endregion Event Methods

        #region OnClosed Difficulty Dialog

        protected void OpenDialog()
        {
            XDialog xdialog = DialogManager.Get(DialogNames.Difficulty);
            if (xdialog != null)
            {
                xdialog.Open();
                xdialog.Setup(null);
                // Operated is the close callback, so closing the dialog resets the flag and
                // removes the marker.
                xdialog.SetClosedCallback(Operated);
            }
        }

        #endregion OnClosed Difficulty Dialog

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The stage to check is read as an integer TID from the game constants, not taken from
            // a StageNames value.
            int stageNameID = JsonDataManager.FindGameConstantValueToInt(GameConstantNames.DEFAULT_GAME_CLEAR_STAGE_TID);
            return GameApp.data.stage.CheckClearedStage(stageNameID) &&
                !CheckCompleteTutorial(TutorialNames.OpenDialogDifficulty) && base.TrySpawnExclamation();
        }

        public override bool TrySpawnInteraction()
        {
            return true;
        }

        public override bool TrySpawnTalkInteraction()
        {
            return false;
        }

        #endregion Spawn Methods
    }
}
