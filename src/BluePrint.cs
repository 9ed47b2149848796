/*
 * A blueprint pickup modelled as an NPC. Once unlocked, it shows an exclamation marker until the
 * PickupBluePrint tutorial is done. Operating it opens the BluePrint dialog. Closing the dialog
 * records the tutorial and despawns the object with its interaction and marker.
 */
namespace ObmeRix
{
    public class BluePrint : NPC
    {
        public override NpcNames NpcName { get { return NpcNames.BluePrint; } }
        public override TutorialNames TutorialName { get { return TutorialNames.PickupBluePrint; } }

        #region Event Methods

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();
        }

        public override void Unlock()
        {
            base.Unlock();

            // Unlocking raises the marker only if the blueprint has not been picked up yet.
            if (!CheckCompleteTutorial(TutorialNames.PickupBluePrint))
            {
                SpawnExclamation();
            }
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();
        }

        #endregion Event Methods

        #region OnClosed Blue Print Dialog

        private void OpenDialog()
        {
            UI.XDialog xdialog = UI.DialogManager.Get(DialogNames.BluePrint);
            if (xdialog != null)
            {
                xdialog.Open();
                xdialog.Setup(null);
                xdialog.SetClosedCallback(OnClosedDialog);
            }
        }

        private void OnClosedDialog()
        {
            // Operated runs before the tutorial is recorded, and only then is the object
            // despawned.
            Operated();
            CompleteTutorial(TutorialNames.PickupBluePrint);
            Despawn();
            DespawnInteraction();
            DespawnExclamation();
        }

        #endregion OnClosed Blue Print Dialog

        #region Spawn Methods

        public override bool TrySpawnInteraction()
        {
            // Interaction is allowed only when the tutorial is already complete and the object is
            // not locked.
            if (CheckCompleteTutorial(TutorialNames.PickupBluePrint) && !IsLocked)
            {
                return true;
            }

            return false;
        }

        protected override void SpawnInteraction()
        {
            base.SpawnInteraction();
        }

        #endregion Spawn Methods
    }
}
