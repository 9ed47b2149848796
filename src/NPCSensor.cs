/*
 * Shows and hides an NPC's interaction prompts as the player enters and leaves its sensor, and
 * passes both events on to the owning NPC. Init fills a missing owner from parent components and a
 * missing offset from a child named Interaction Offset. Entering does nothing when there is no
 * owner or the NPC is locked or already operated. Otherwise the general, talk and price prompts
 * each appear only if both the sensor and the NPC allow them. The talk prompt is held in
 * TalkInteraction so it is created once and cleared on exit.
 */
using UnityEngine;

namespace ObmeRix
{
    using ObmeRix.UI;

    public class NPCSensor : XSensor
    {
        public NPC Owner;                           // 이 컴포넌트를 소유하는 NPC

        // Talk
        public string TalkInteractionTitle = "Interaction_Talk";
        public UIInteraction TalkInteraction;

        // XSensor - Start

        public override SensorTypes SensorType => SensorTypes.NPC;
        public override NPC GetNPC() => Owner;

        protected override void OnInit()
        {
            base.OnInit();

            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<NPC>();
            }

            if (InteractionOffset == null)
            {
                InteractionOffset = transform.Find("Interaction Offset");
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The price prompt can be shown from the start, whether or not the player is near.
            if (UseSpawnPriceInteractionAtStart)
            {
                SpawnPriceInteraction(Owner.Currency, Owner.Price);
            }
        }

        // XSensor - End

        #region GlobalEvent

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
        }

        private void OnPlayerCharacterDied()
        {
            DespawnInteraction();
        }

        #endregion

        // 플레이어가 센서에 닿았을 때 호출됩니다.
        public override void OnEnterPlayerSensor()
        {
            if (Owner == null)
            {
                return;
            }

            if (Owner.IsLocked)
            {
                return;
            }

            if (Owner.IsOperated)
            {
                return;
            }

            if (TrySpawnInteraction())
            {
                SpawnInteraction();
            }

            if (TrySpawnTalkInteraction())
            {
                SpawnTalkInteraction();
            }

            if (UseSpawnPriceInteractionOnEnter && TrySpawnPriceInteraction())
            {
                SpawnPriceInteraction(Owner.Currency, Owner.Price);
            }

            Owner.OnEnterPlayerSensor();
        }

        // 플레이어가 센서에서 벗어났을 때 호출됩니다.
        public override void OnExitPlayerSensor()
        {
            DespawnInteraction();
            DespawnTalkInteraction();

            // When the price prompt was shown at start rather than on enter, it stays after the
            // player leaves.
            if (UseSpawnPriceInteractionOnEnter)
            {
                DespawnPriceInteraction();
            }

            Owner.OnExitPlayerSensor();
        }

        /// <summary>
        /// Both the sensor's base rule and the NPC must agree; &amp;&amp; stops at the first false,
        /// so the NPC is asked only if the base rule allows it.
        /// </summary>
        public override bool TrySpawnPriceInteraction() => base.TrySpawnPriceInteraction() && Owner.TrySpawnPriceInteraction();
        /// <summary>
        /// Here the order is reversed: the NPC is asked first.
        /// </summary>
        public override bool TrySpawnInteraction() => Owner.TrySpawnInteraction() && base.TrySpawnInteraction();

        public bool TrySpawnTalkInteraction() => Owner.TrySpawnTalkInteraction();

        public void SpawnTalkInteraction()
        {
            if (TalkInteraction == null)
            {
                // Created only when none exists, so repeated enters reuse the same prompt; it is
                // placed at the player character's talk point, not at the NPC.
                TalkInteraction = ResourceManager.SpawnTalkInteraction(TalkInteractionTitle, CharacterManager.playerCharacter.TalkInteractionPoint);
            }
        }

        public void SetTalkInteractionTitle(string stringKey)
        {
            // Read only when a new talk prompt is spawned, so a prompt already on screen keeps its
            // old title.
            TalkInteractionTitle = stringKey;
        }

        public virtual void DespawnTalkInteraction()
        {
            if (TalkInteraction != null)
            {
                ResourceManager.Despawn(TalkInteraction.gameObject);
                // Cleared so that the next SpawnTalkInteraction creates a fresh prompt.
                TalkInteraction = null;
            }
        }

        public void PunchScale1TalkInteraction()
        {
            if (TalkInteraction != null)
            {
                TalkInteraction.PunchScale1Rewind();
            }
        }
    }
}
