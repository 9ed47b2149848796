/*
 * NPC with a fixed name and tutorial that shows a quest mark once unlocked until its tutorial is
 * complete. Operating opens the Researcher dialog; closing it fires Operated, completes the
 * tutorial, and removes the NPC, its interaction icon and its quest mark.
 */
using ObmeRix.UI;

namespace ObmeRix
{
    public class Researcher : NPC
    {
        public override NpcNames NpcName
        {
            get
            {
                return NpcNames.Researcher;
            }
        }

        public override TutorialNames TutorialName
        {
            get
            {
                return TutorialNames.LookInsideResearcher;
            }
        }

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();
        }

        /// <summary>
        /// AutoLock calls this in OnStart, so an NPC unlocked at start gets its mark immediately
        /// while the tutorial is incomplete.
        /// </summary>
        public override void Unlock()
        {
            base.Unlock();

            if (CheckCompleteTutorial(TutorialNames.LookInsideResearcher) == false)
            {
                SpawnExclamation();
            }
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();
        }

        private void OpenDialog()
        {
            XDialog xDialog = DialogManager.Get(DialogNames.Researcher);
            if (xDialog != null)
            {
                xDialog.Open();

                // Setup is called after Open with no parameters.
                xDialog.Setup(null);

                xDialog.SetClosedCallback(OnClosedDialog);
            }
        }

        /// <summary>
        /// Operated runs first while m_isOperated is still true from Operate, so the callback and
        /// layer change happen before the NPC is despawned.
        /// </summary>
        private void OnClosedDialog()
        {
            Operated();

            CompleteTutorial(TutorialNames.LookInsideResearcher);

            Despawn();
            DespawnInteraction();
            DespawnExclamation();
        }

        /// <summary>
        /// Requires the tutorial complete and the NPC unlocked; unlike the base it ignores
        /// TutorialConditionForOperate.
        /// </summary>
        public override bool TrySpawnInteraction()
        {
            if (CheckCompleteTutorial(TutorialNames.LookInsideResearcher))
            {
                if (IsLocked == false)
                {
                    return true;
                }
            }

            return false;
        }

        protected override void SpawnInteraction()
        {
            base.SpawnInteraction();
        }
    }
}
