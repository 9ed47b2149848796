/*
 * Angela is an NPC who heals the player in exchange for an interaction. Healing is offered only
 * while the player's current health is below maximum. At full health the interaction becomes a
 * plain talk instead. The amount healed is a base value plus an affinity-scaled bonus, and the
 * interaction text shows that amount. After each heal, a one-second timer clears the operated flag
 * so the player can heal again.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class Angela : NPC
    {
        private const string INTERACTION_ANGELA_HEALING = "Interaction_AngelaHealing";

        /// <summary> 회복량 </summary>
        public int HealValue = 0;

        /// <summary> 추가 회복량 </summary>
        public int AdditionalHealValue = 0;

        public override NpcNames NpcName { get { return NpcNames.Angela; } }
        public override TutorialNames TutorialName { get { return TutorialNames.MeetAngela; } }

        /// <summary>
        /// Talking after the tutorial is allowed only at full health, which is the opposite of the
        /// TryOperate condition. So at most one of the two paths is open at any moment.
        /// </summary>
        public override bool TryTalkInCompleted()
        {
            if (CharacterManager.playerCharacter == null)
            {
                return false;
            }

            if (CharacterManager.playerCharacter.MyVital.MaxHealth == CharacterManager.playerCharacter.MyVital.CurrentHealth)
            {
                return base.TryTalkInCompleted();
            }

            return false;
        }

        protected override void OnCloseTalkbox()
        {
            // Only the first close, before the tutorial is recorded, completes it and removes the
            // marker; later closes go straight to the base behaviour.
            if (!CheckCompleteTutorial())
            {
                CompleteTutorial();
                DespawnExclamation();
            }

            base.OnCloseTalkbox();
        }

        public override bool TryOperate()
        {
            if (CharacterManager.playerCharacter == null)
            {
                return false;
            }

            // Healing is offered only when current health differs from maximum; at full health
            // this returns false and the NPC is talk-only.
            if (CharacterManager.playerCharacter.MyVital.MaxHealth != CharacterManager.playerCharacter.MyVital.CurrentHealth)
            {
                return base.TryOperate();
            }

            return false;
        }

        public override void Operate()
        {
            base.Operate();

            HealPlayer();

            // The reset timer is started only while the object is active in the hierarchy;
            // otherwise m_isOperated stays set after this heal.
            if (ActiveInHierarchy)
            {
                CoroutineNextTimer(1.0f, ResetOperated);
            }
        }

        protected override void RefreshInteractionText()
        {
            // The heal amount is shown only after the tutorial is complete; before that the sensor
            // keeps whatever text it already had.
            if (Sensor != null && CheckCompleteTutorial())
            {
                string interactionFormat = JsonDataManager.FindStringClone(INTERACTION_ANGELA_HEALING);
                // The string key is cleared before the literal formatted text is set below.
                Sensor.SetInteractionTextStringKey(null);
                int healValue = GetHealValue();
                string value = string.Format(interactionFormat, healValue);

                Sensor.SetInteractionText(value);
            }
        }

        #region Operate Methods

        private void HealPlayer()
        {
            if (CharacterManager.playerCharacter != null)
            {
                int healValue = GetHealValue();
                CharacterManager.playerCharacter.MyVital.HealHealth(healValue);
            }
        }

        private int GetHealValue()
        {
            // The bonus grows linearly with affinity, e.g. HealValue 20, AdditionalHealValue 5,
            // Affinity 3 gives 20 + 15 = 35; at affinity 0 only HealValue is healed.
            return HealValue + (AdditionalHealValue * Affinity);
        }

        private void ResetOperated()
        {
            m_isOperated = false;
        }

        #endregion Operate Methods

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The exclamation marker is shown only while the meeting tutorial is unfinished.
            if (CheckCompleteTutorial())
            {
                return false;
            }

            return true;
        }

        public override bool TrySpawnInteraction()
        {
            if (!CheckCompleteTutorial())
            {
                return false;
            }

            return base.TrySpawnInteraction();
        }

        public override bool TrySpawnTalkInteraction()
        {
            return true;
        }

        #endregion Spawn Methods
    }
}
