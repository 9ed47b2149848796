/*
 * Binds the player character's mana vital to this bar each time the player-spawn event fires. The
 * event is registered in OnStart and unregistered in OnRelease.
 */
using ObmeRix;

namespace ObmeRix.UI {
    public class HUDPlayerManaProgressBar : UIProgressBar {
        #region Initialize

        protected override void OnStart() {
            base.OnStart();

            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
        }

        protected override void OnRelease() {
            base.OnRelease();

            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
        }
        #endregion Initialize

        #region HandleEvent

        /// <summary>
        /// Runs on every spawn, so a newly spawned character's mana replaces the earlier binding;
        /// if there is no player character, nothing is bound.
        /// </summary>
        protected void OnPlayerCharacterSpawned() {
            if (CharacterManager.playerCharacter != null) {
                CharacterManager.playerCharacter.MyVital.mana.SetProgressBar(this);
                CharacterManager.playerCharacter.MyVital.mana.RefreshProgressBar();
            }
        }
        #endregion HandleEvent
    }
}
