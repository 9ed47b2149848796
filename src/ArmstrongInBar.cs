/*
 * Armstrong in the bar behaves in two phases, split by whether EnterChapter1 is complete. Before
 * it, he is talk-only and the MeetArmstrong tutorial is the goal. After it, talking is disabled
 * and operating opens the Affinity dialog. The exclamation marker tracks MeetArmstrong in the
 * first phase and OpenDialogAffinity in the second.
 */
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class ArmstrongInBar : NPC
    {
        public override TutorialNames TutorialName { get { return TutorialNames.MeetArmstrong; } }

        /// <summary>
        /// Either finished tutorial counts, so once EnterChapter1 is done this is true even if
        /// MeetArmstrong was never recorded.
        /// </summary>
        public override bool CheckCompleteTutorial()
        {
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                return true;
            }

            if (CheckCompleteTutorial(TutorialNames.MeetArmstrong))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike CheckCompleteTutorial, this reports complete only in the first phase; after
        /// EnterChapter1 it is always false.
        /// </summary>
        public override bool CheckComplete()
        {
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                return false;
            }

            if (CheckCompleteTutorial(TutorialNames.MeetArmstrong))
            {
                return true;
            }

            return false;
        }

        public override bool TryTalkInCompleted()
        {
            return false;
        }

        protected override void OnCloseTalkbox()
        {
            base.OnCloseTalkbox();

            // Before chapter 1 the marker is removed when the talk closes; after it, closing the
            // Affinity dialog removes it instead.
            if (!CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                DespawnExclamation();
            }
        }

        public override bool TryOperate()
        {
            if (!CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                // Operating, and so the Affinity dialog, is available only after EnterChapter1.
                return false;
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();

            // OpenDialogAffinity is recorded when the dialog opens, not when it closes.
            CompleteTutorial(TutorialNames.OpenDialogAffinity);
        }

        public override void Operated()
        {
            // Overrides the base entirely and only clears the flag, so the dialog can be reopened
            // right after it closes.
            m_isOperated = false;
        }

        #region OnClosed Affinity Dialog

        protected void OpenDialog()
        {
            XDialog xdialog = DialogManager.Get(DialogNames.Affinity);
            if (xdialog != null)
            {
                xdialog.Open();
                xdialog.Setup(null);
                xdialog.SetClosedCallback(OnClosedDialog);
            }
        }

        protected void OnClosedDialog()
        {
            Operated();

            DespawnExclamation();
        }

        #endregion OnClosed Affinity Dialog

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The marker rule per phase: after chapter 1 it shows until the Affinity dialog has
            // been opened, and before it until MeetArmstrong is done.
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                if (!CheckCompleteTutorial(TutorialNames.OpenDialogAffinity))
                {
                    return true;
                }
            }
            else
            {
                if (!CheckCompleteTutorial(TutorialNames.MeetArmstrong))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool TrySpawnInteraction()
        {
            if (!CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                return false;
            }

            return true;
        }

        #endregion Spawn Methods
    }
}
