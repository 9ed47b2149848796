/*
 * Django links an NPC to a ShopGearGroup whose candidate gears are saved in game data, so the same
 * offer survives respawns. On player spawn, the saved list is read. If it is non-empty and the
 * player lacks at least one of its gears, the group is filled and activated; otherwise it is
 * deactivated. The first closed talk, and each later operate, picks candidates and activates the
 * gears. Picking generates and saves a list when none exists. Affinity changes for this NPC relock
 * the gears by the new affinity value. m_isActivateGear hides the interaction once gears are on
 * display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class Django : NPC
    {
        public ShopGearGroup LinkedShopGearGroup;

        public override NpcNames NpcName { get { return NpcNames.Django; } }
        public override TutorialNames TutorialName { get { return TutorialNames.MeetDjango; } }

        /// <summary>
        /// Null until GetCandidateGears runs on spawn; PickCandidateGears fills it when still null.
        /// </summary>
        private GearNames[] m_gearCandidates;
        /// <summary>
        /// Set by ActivateGears; nothing in this class clears it, so once gears are shown
        /// TrySpawnInteraction keeps returning false.
        /// </summary>
        private bool m_isActivateGear;

        #region Init

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<int>.Register(GlobalEventType.PLAYER_AFFINITY_CHANGED, OnPlayerAffnityChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_AFFINITY_CHANGED, OnPlayerAffnityChanged);
        }

        #endregion Init

        #region Global Event Methods

        protected void OnPlayerAffnityChanged(int npcTID)
        {
            // The event carries the TID of the NPC whose affinity changed; only changes for this
            // NPC relock the gears.
            if (npcTID == TID)
            {
                LinkedShopGearGroup.LockGearsWithAffinity(Affinity);
            }
        }

        #endregion Global Event Methods

        #region Event Methods

        protected override void OnPlayerCharacterSpawned()
        {
            base.OnPlayerCharacterSpawned();

            GetCandidateGears();

            // For example, with three saved gears of which the player owns two, the gears are
            // shown; if the player owns all three, or nothing is saved, they are hidden.
            if (CheckForPresetGearCandidates() && !CheckContainsAllGears())
            {
                SetCandidateGears();
                ActivateGears();
            }
            else
            {
                DeactiveGears();
            }
        }

        protected override void OpenTalkBoxImmediately()
        {
            base.OpenTalkBoxImmediately();

            DespawnInteraction();
            DespawnTalkInteraction();
        }

        protected override void OnCloseTalkbox()
        {
            if (!CheckCompleteTutorial())
            {
                PickCandidateGears();
                ActivateGears();
            }

            base.OnCloseTalkbox();

            DespawnExclamation();

            // Input unlocking and interaction respawn are deferred to a coroutine that waits for
            // the end of the frame.
            StartCoroutine(ProcessClearTutorial());
        }

        public override bool TryOperate()
        {
            if (LinkedShopGearGroup == null)
            {
                return false;
            }

            // Operating is offered only while the group reports gears that are not yet set.
            if (!LinkedShopGearGroup.CheckUnsetGears())
            {
                return false;
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            PickCandidateGears();
            ActivateGears();

            DespawnExclamation();
            DespawnInteraction();

            CompleteTutorial(TutorialNames.OpenDialogDjangoGear);

            // The flag is cleared at once, so Django can be operated again as long as TryOperate
            // passes.
            m_isOperated = false;
        }

        private System.Collections.IEnumerator ProcessClearTutorial()
        {
            // Waiting for the end of the frame lets the talk box finish closing before input is
            // unlocked and interactions respawn.
            yield return new WaitForEndOfFrame();

            GameOption.UnlockCharacterInput();

            IsStartTalk = false;

            if (TrySpawnInteraction())
            {
                SpawnInteraction();
            }

            if (TrySpawnTalkInteraction())
            {
                SpawnTalkInteraction();
            }
        }

        #endregion Event Methods

        #region ShopGearGroup

        private void GetCandidateGears()
        {
            m_gearCandidates = GameApp.data.gear.GetDjangoGearListInJazzBar();
        }

        private bool CheckForPresetGearCandidates()
        {
            if (m_gearCandidates == null)
            {
                return false;
            }
            if (m_gearCandidates.Length == 0)
            {
                return false;
            }
            return true;
        }

        private bool CheckContainsAllGears()
        {
            // Assumes m_gearCandidates is non-null; both callers test CheckForPresetGearCandidates
            // first. An empty array returns true.
            for (int i = 0; i < m_gearCandidates.Length; i++)
            {
                if (!GameApp.data.gear.ContainsKey(m_gearCandidates[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private void SetCandidateGears()
        {
            if (LinkedShopGearGroup != null &&
                m_gearCandidates != null)
            {
                LinkedShopGearGroup.SetCandidates(m_gearCandidates);
            }
        }

        private void PickCandidateGears()
        {
            if (LinkedShopGearGroup != null)
            {
                // The first pick is saved to game data, so later spawns and picks reuse the same
                // list instead of drawing new gears.
                if (m_gearCandidates == null)
                {
                    m_gearCandidates = LinkedShopGearGroup.PickCandidates();
                    GameApp.data.gear.SetDjangoGearListInJazzBar(m_gearCandidates);
                }
                else
                {
                    LinkedShopGearGroup.SetCandidates(m_gearCandidates);
                }
            }
        }

        private void ActivateGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.SetupGears();
                // Affinity is passed so the group can decide which gears to offer by affinity
                // level.
                LinkedShopGearGroup.ActivateGearsWithOutContains(Affinity);

                m_isActivateGear = true;
            }
        }

        private void DeactiveGears()
        {
            if (LinkedShopGearGroup != null)
            {
                LinkedShopGearGroup.DeactiveGears();
            }
        }

        #endregion ShopGearGroup

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The marker appears only after Django has some affinity and only until the meeting
            // tutorial is done.
            if (GameApp.data.affinity.FindAffinity(TID) > 0)
            {
                if (!CheckCompleteTutorial(TutorialNames.MeetDjango))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool TrySpawnInteraction()
        {
            if (!CheckCompleteTutorial())
            {
                return false;
            }

            // When every saved gear is already owned, there is nothing left to offer, so no
            // interaction is shown.
            if (CheckForPresetGearCandidates() && CheckContainsAllGears())
            {
                return false;
            }

            return !m_isActivateGear && base.TrySpawnInteraction();
        }

        #endregion Spawn Methods
    }
}
