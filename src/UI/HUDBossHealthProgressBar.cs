/*
 * Boss health bar that stays invisible until a boss spawns. On the spawn event it fades in, shows
 * the boss's speaker name, binds the boss's health vital to this bar and routes the boss's stack
 * display into the attached stack group. On the death event it fades out. Both events are
 * registered and unregistered through the base class hooks.
 */
using ObmeRix;
using UnityEngine;

namespace ObmeRix.UI {
    public class HUDBossHealthProgressBar : UIProgressBar {
        public UCBaseText NameText;
        public UIStackGroup stackGroup;

        #region Initialize

        protected override void OnStart() {
            base.OnStart();

            // Starts fully transparent so nothing shows before the first boss spawn.
            SetAlpha(0f);
        }

        #endregion Initialize
        #region Initialize : GlobalEvent

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_SPAWN, OnBossCharacterSpawned);
            GlobalEvent<BossCharacter>.Register(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_SPAWN, OnBossCharacterSpawned);
            GlobalEvent<BossCharacter>.Unregister(GlobalEventType.BOSS_MONSTER_CHARACTER_DIED, OnBossCharacterDied);
        }
        #endregion Initialize : GlobalEvent

        #region HandleEvent

        /// <summary>
        /// A null boss is ignored, so the bar stays hidden.
        /// </summary>
        protected void OnBossCharacterSpawned(BossCharacter bossCharacter) {
            if (bossCharacter != null) {
                OnSpawn();

                FadeIn();

                SetBossNameText(bossCharacter.Name);
                SetProgressBar(bossCharacter);

                SetStackGroup(bossCharacter);
            }
        }

        /// <summary>
        /// Fades out on any boss death, whichever boss it is; the health binding is left as it is.
        /// </summary>
        protected void OnBossCharacterDied(BossCharacter bossCharacter) {
            FadeOut();
        }

        #endregion HandleEvent

        /// <summary>
        /// The bar is refreshed right after binding so it shows the boss's current health
        /// immediately.
        /// </summary>
        void SetProgressBar(BossCharacter bossCharacter) {
            bossCharacter.MyVital.health.SetProgressBar(this);
            bossCharacter.MyVital.health.RefreshProgressBar();
        }

        /// <summary>
        /// The stack system is pointed at this group first, then every entry is deactivated so the
        /// display starts empty for the new boss.
        /// </summary>
        void SetStackGroup(BossCharacter bossCharacter) {
            if (stackGroup != null) {
                bossCharacter.stackSystem.SetUIStackGroupExtern(stackGroup);
                stackGroup.DeactiveAll();
            }
        }

        /// <summary>
        /// The enum name is used as the key for the localized speaker name.
        /// </summary>
        void SetBossNameText(CharacterNames characterName) {
            if (NameText != null) {
                string name = StringGetter.GetSpeakerName(characterName.ToString());
                NameText.SetText(name);
            }
        }
    }
}
