/*
 * Applies buffs for a whole list of tutorials from one component. On player spawn, each entry
 * whose tutorial is not complete adds its not-complete buffs. On TUTORIAL_COMPLETED, every entry
 * naming that tutorial adds its completion buffs and removes its listed ones. A null TutorialBuffs
 * array makes both handlers do nothing.
 */
namespace ObmeRix
{
    public class TutorialBuffManager : XBehaviour
    {
        public TutorialBuff[] TutorialBuffs;

        private PlayerCharacter m_player;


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
            if (TutorialBuffs != null)
            {
                for (int i = 0; i < TutorialBuffs.Length; i++)
                {
                    // Each entry is a struct, so t is a copy and reading it leaves the array
                    // unchanged.
                    var t = TutorialBuffs[i];
                    if (!GameApp.data.tutorial.IsComplete(t.Name))
                    {
                        AddBuff(t.NotCompleteAddBuff);
                    }
                }
            }
        }

        private void OnTutorialCompleted(TutorialNames tutorialName)
        {
            if (TutorialBuffs != null)
            {
                for (int i = 0; i < TutorialBuffs.Length; i++)
                {
                    var t = TutorialBuffs[i];
                    // Every matching entry applies, so two entries for the same tutorial each add
                    // and remove their own lists.
                    if (t.Name == tutorialName)
                    {
                        AddBuff(t.CompleteAddBuff);
                        RemoveBuff(t.CompleteRemoveBuff);
                    }
                }
            }
        }

        /// <summary>
        /// A None entry ends the list; for example, with [X, None, Y] only X is added.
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
