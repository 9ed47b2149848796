/*
 * NPC that switches the player's playable character: operating it adds and selects CharacterName
 * with that character's first weapon, then respawns the player. Its interaction text is a
 * localized format string filled with the colored character name, rebuilt on player spawn and on
 * language change.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class NPCPlayer : NPC
    {
        /// <summary>
        /// Key of a format string whose {0} receives the colored character name.
        /// </summary>
        private const string INTERACTION_PLAY_CHARACTER = "Interaction_CharacterPlay";

        public PlayerCharacterSpawner PlayerCharacterSpawner;


        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnLanguageChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnLanguageChanged);
        }

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();
            RefreshInteractionText();
        }

        private void OnLanguageChanged()
        {
            RefreshInteractionText();
        }

        /// <summary>
        /// Returns None here; the virtual property is the point where a subclass supplies its
        /// character.
        /// </summary>
        public virtual CharacterNames CharacterName
        {
            get
            {
                return CharacterNames.None;
            }
        }

        public override bool CheckComplete()
        {
            return false;
        }
        
        /// <summary>
        /// Refuses when an affinity record exists with affinity above 0; with no record or affinity
        /// 0 the completed talk box is set up.
        /// </summary>
        public override bool TryTalkInCompleted()
        {
            // 2회차 이상이면 작동시키지 마.
            var affinity = GameApp.data.affinity.Find(NpcName);
            if (affinity != null)
            {
                if (affinity.Affinity > 0)
                {
                    return false;
                }
            }

            // 대화 시작!
            return SetupTalkBox(true);
        }        

        /// <summary>
        /// The format string is already localized, so the string key is cleared and the finished
        /// text is set directly; OnLanguageChanged re-runs this.
        /// </summary>
        protected override void RefreshInteractionText()
        {
            if (Sensor != null)
            {
                string str = JsonDataManager.FindStringClone(INTERACTION_PLAY_CHARACTER);
                                
                var charName = StringGetter.GetCharacterColorName(this.CharacterName); // color name.

                Sensor.SetInteractionTextStringKey(null);
                Sensor.SetInteractionText(string.Format(str, charName));                    
            }
        }

        /// <summary>
        /// Always true, ignoring lock and tutorial checks.
        /// </summary>
        public override bool TrySpawnInteraction()
        {
            return true;
        }
        
        /// <summary>
        /// Does not call base, so no currency is spent and neither m_isOperated nor the operation
        /// count changes. Requires PlayerCharacterSpawner to be assigned.
        /// </summary>
        public override void Operate()
        {
            if (GameApp.data.character.CurrentCharacterName == CharacterName)
            {
                return;
            }

            GameApp.data.character.AddCharacter(CharacterName);
            GameApp.data.character.SetCharacter(CharacterName);
            GameApp.data.weapon.AddCharacterFirstWeapon(CharacterName);
            GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(CharacterName);

            PlayerCharacterSpawner.ChangePlayerCharacterWithWeapon();
        }
    }
}
