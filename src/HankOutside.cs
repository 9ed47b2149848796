/*
 * Hank outside, in a stage, offers the SelectWeaponEnhance dialog with three candidate
 * enhancements. The candidates are saved in one stage-wide list that is cleared when the NPC is
 * released. The first talk close opens the dialog directly. After that, operating reopens it until
 * every candidate is at max level. Completion, talking and m_isOperated all follow
 * CheckAllWeaponEnhancesMaxLevel once the tutorial is done.
 */
using System.Collections.Generic;
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class HankOutside : NPC
    {
        public override NpcNames NpcName { get { return NpcNames.Hank; } }
        public override TutorialNames TutorialName { get { return TutorialNames.WeaponEnhance; } }

        /// <summary>
        /// When true, the NPC counts as spawned before the base spawn handling, which
        /// TrySpawnExclamation requires.
        /// </summary>
        public bool IsInAircraft = false;

        private List<EnhanceNames> m_deckCandidates = new List<EnhanceNames>();

        #region Event Methods

        protected override void OnRelease()
        {
            base.OnRelease();

            // Clearing the saved list on release means the next stage draws new candidates.
            GameApp.data.enhance.ClearHankEnhanceListInStage();
        }

        protected override void OnPlayerCharacterSpawned()
        {
            if (IsInAircraft)
            {
                m_isSpawned = true;
            }

            base.OnPlayerCharacterSpawned();

            PickCandidates();
        }

        /// <summary>
        /// True only when every candidate is at max level; an empty list also returns true.
        /// </summary>
        private bool CheckAllWeaponEnhancesMaxLevel()
        {
            for (int i = 0; i < m_deckCandidates.Count; i++)
            {
                if (!GameApp.data.enhance.CheckMaxLevel(m_deckCandidates[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Complete means the tutorial is done and all candidates are maxed.
        /// </summary>
        public override bool CheckComplete()
        {
            if (!CheckCompleteTutorial())
            {
                return false;
            }

            return CheckAllWeaponEnhancesMaxLevel();
        }

        protected override void OnCloseTalkbox()
        {
            // Before the tutorial is done, closing the talk opens the enhance dialog directly and
            // removes the marker.
            if (!CheckCompleteTutorial())
            {
                OpenDialog();

                DespawnExclamation();
            }

            base.OnCloseTalkbox();
        }

        #endregion Event Methods

        #region Operate Methods

        public override bool TryTalkInCompleted()
        {
            // Talking is available in the completed state only once everything is maxed, when
            // operating is no longer offered.
            return CheckAllWeaponEnhancesMaxLevel();
        }

        public override bool TryOperate()
        {
            if (CheckAllWeaponEnhancesMaxLevel())
            {
                return false;
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();
        }

        public override void Operated()
        {
            base.Operated();

            // The flag stays set after a close only when all candidates are maxed, which ends
            // further operating.
            m_isOperated = CheckAllWeaponEnhancesMaxLevel();
        }

        #endregion Operate Methods

        #region OnClosed SelectWeaponEnhance Dialog

        /// <summary>
        /// Unlike the armory version, the stage list is not keyed by weapon.
        /// </summary>
        protected void PickCandidates()
        {
            m_deckCandidates.Clear();

            EnhanceNames[] savedEnhanceNames = GameApp.data.enhance.GetHankEnhanceListInStage();
            if (savedEnhanceNames != null &&
                savedEnhanceNames.Length > 0)
            {
                m_deckCandidates.AddRange(savedEnhanceNames);
                return;
            }

            WeaponNames currentWeaponName = GameApp.data.weapon.CurrentWeaponName;
            var myEnhanceNames = WeaponEx.GetUpgradableMyEnhances(currentWeaponName);
            var notMyEnhanceNames = WeaponEx.GetUpgradableNotMyEnhances(currentWeaponName, myEnhanceNames.ToArray());

            Deck<EnhanceNames> deck = new Deck<EnhanceNames>();
            deck.AddRange(notMyEnhanceNames);
            deck.Shuffle();

            int presetCount = 3;
            // Same top-up as in the armory: for example, owning two upgradable enhances gives
            // lackCount 1, so one shuffled pool item is added to reach three.
            int lackCount = presetCount - myEnhanceNames.Count;  // 아쉬운 갯수

            if (lackCount > 0)
            {
                for (int i = 0; i < lackCount; i++)
                {
                    myEnhanceNames.Add(deck.Get(i));
                }
            }

            m_deckCandidates.AddRange(myEnhanceNames);
            // Saved without a weapon key, so the list stays fixed for the stage even if the weapon
            // changes.
            GameApp.data.enhance.SetHankEnhanceListInStage(myEnhanceNames.ToArray());
        }

        protected void OpenDialog()
        {
            XDialog xdialog = DialogManager.Get(DialogNames.SelectWeaponEnhance);
            if (xdialog != null)
            {
                xdialog.Open();

                DialogSelectWeaponEnhance dialogSelectWeaponEnhance = xdialog as DialogSelectWeaponEnhance;
                if (dialogSelectWeaponEnhance != null)
                {
                    dialogSelectWeaponEnhance.SetCandidate(m_deckCandidates.ToArray());
                }

                xdialog.Setup(null);
                // Operated is the close callback, which recomputes m_isOperated from the max-level
                // check.
                xdialog.SetClosedCallback(Operated);
            }
        }

        #endregion OnClosed SelectWeaponEnhance Dialog

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // No marker until the NPC counts as spawned, which IsInAircraft forces.
            if (!m_isSpawned)
            {
                return false;
            }

            if (CheckCompleteTutorial())
            {
                return false;
            }

            return base.TrySpawnExclamation();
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
            // Before the tutorial, talking is always allowed; afterwards the base rule applies.
            if (CheckCompleteTutorial())
            {
                return base.TrySpawnTalkInteraction();
            }
            else
            {
                return true;
            }
        }

        #endregion Spawn Methods
    }
}
