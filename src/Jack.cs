/*
 * Jack opens the CharacterTrait dialog. The first talk close, before the CharacterTrait tutorial
 * is done, operates him automatically. The exclamation marker shows after chapter 1 until the
 * trait dialog has been opened. Interaction is available only once the CharacterTrait tutorial is
 * complete.
 */
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class Jack : NPC
    {
        public override NpcNames NpcName { get { return NpcNames.Jack; } }
        public override TutorialNames TutorialName { get { return TutorialNames.CharacterTrait; } }

        #region Event Methods

        protected override void OnCloseTalkbox()
        {
            if (!CheckCompleteTutorial())
            {
                // The dialog opens before the base close handling runs.
                Operate();
            }

            base.OnCloseTalkbox();
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();

            // OpenDialogTrait is recorded when the dialog opens, and again when it closes.
            CompleteTutorial(TutorialNames.OpenDialogTrait);
        }

        #endregion Event Methods

        #region OnClosed CharacterTrait Dialog

        protected void OpenDialog()
        {
            XDialog xdialog = DialogManager.Get(DialogNames.CharacterTrait);
            if (xdialog != null)
            {
                xdialog.Open();
                xdialog.Setup(null);
                xdialog.SetClosedCallback(OnClosedDialog);
            }
        }

        public void OnClosedDialog()
        {
            Operated();
            // Cleared after Operated so the dialog can be opened again by the next interaction.
            m_isOperated = false;

            CompleteTutorial(TutorialNames.OpenDialogTrait);

            DespawnExclamation();
        }

        #endregion OnClosed CharacterTrait Dialog

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The marker shows only after chapter 1 and only until the trait dialog has been
            // opened.
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                if (!CheckCompleteTutorial(TutorialNames.OpenDialogTrait))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool TrySpawnInteraction()
        {
            // Interaction depends only on the CharacterTrait tutorial being complete.
            return CheckCompleteTutorial();
        }

        protected override void SpawnExclamation()
        {
            base.SpawnExclamation();
        }

        protected override void DespawnExclamation()
        {
            base.DespawnExclamation();
        }

        #endregion Spawn Methods
    }
}
