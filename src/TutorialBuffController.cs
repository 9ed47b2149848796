/*
 * Applies buffs to the player for one tutorial. When the player spawns and the tutorial is not yet
 * complete, it adds the not-complete buffs. When TUTORIAL_COMPLETED arrives naming this tutorial,
 * it adds the completion buffs and then removes the listed ones.
 */
namespace ObmeRix
{
    public class TutorialBuffController : XBehaviour
    {
        public TutorialNames Name;
        public string NameString;
        public BuffNames[] NotCompleteAddBuff;
        public BuffNames[] CompleteAddBuff;
        public BuffNames[] CompleteRemoveBuff;

        public string[] NotCompleteAddBuffString;
        public string[] CompleteAddBuffString;
        public string[] CompleteRemoveBuffString;


        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED,
                OnPlayerCharacterSpawned);

            GlobalEvent<TutorialNames>.Register(
                GlobalEventType.TUTORIAL_COMPLETED, OnTutorialCompleted);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);

            GlobalEvent<TutorialNames>.Unregister(
                GlobalEventType.TUTORIAL_COMPLETED, OnTutorialCompleted);
        }

        private void OnPlayerCharacterSpawned()
        {
            // The check runs at every spawn, so once the tutorial is complete, later spawns get
            // none of these buffs.
            if (!GameApp.data.tutorial.IsComplete(Name))
            {
                AddBuff(NotCompleteAddBuff);
            }
        }

        private void OnTutorialCompleted(TutorialNames tutorialName)
        {
            // Completion events for any other tutorial are ignored.
            if (Name == tutorialName)
            {
                AddBuff(CompleteAddBuff);
                RemoveBuff(CompleteRemoveBuff);
            }
        }

        /// <summary>
        /// Walks the list in order and stops at the first None, so entries after a None are never
        /// added. An empty array adds nothing.
        /// </summary>
        private void AddBuff(BuffNames[] buffNames)
        {
            for (int i = 0; i < buffNames.Length; i++)
            {
                if (buffNames[i] == BuffNames.None)
                {
                    return;
                }

                CharacterManager.playerCharacter.buffSystem.Add(buffNames[i]);
            }
        }

        private void RemoveBuff(BuffNames[] buffNames)
        {
            // When no player character exists, nothing is removed.
            if (CharacterManager.playerCharacter != null)
            {
                for (int i = 0; i < buffNames.Length; i++)
                {
                    if (buffNames[i] == BuffNames.None)
                    {
                        return;
                    }

                    CharacterManager.playerCharacter.buffSystem.Remove(buffNames[i]);
                }
            }
        }
    }
}
