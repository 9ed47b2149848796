/*
 * Hank in the armory offers a first weapon enhancement. Once his affinity is at least 1 and no
 * enhancements exist, operating opens the StartWeaponEnhance dialog with three candidates.
 * Candidates are saved per current weapon in game data, so reopening shows the same set, and they
 * are re-picked on spawn and on weapon change. Before chapter 1, entering his sensor starts an
 * intro talk that completes EnterArmory. After a dialog close, m_isOperated stays set if the
 * current weapon now has at least one enhancement.
 */
using System.Collections.Generic;
using ObmeRix.UI;
using UnityEngine.Events;

namespace ObmeRix
{
    public class HankInArmory : NPC
    {
        /// <summary>
        /// Currency and price are passed unchanged to the dialog by OpenDialog.
        /// </summary>
        public CurrencyNames EnhanceCurrency = CurrencyNames.BronzeStar;
        public int EnhancePrice = 4;

        /// <summary>
        /// Reused across picks and cleared at the start of each PickCandidates.
        /// </summary>
        private List<EnhanceNames> m_deckCandidates = new List<EnhanceNames>();

        public override NpcNames NpcName { get { return NpcNames.Hank; } }
        public override TutorialNames TutorialName { get { return TutorialNames.EnterArmory; } }

        #region Event Methods

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            GlobalEvent<int, int>.Register(GlobalEventType.PLAYER_WEAPON_CHANGED, OnWeaponChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent<int, int>.Unregister(GlobalEventType.PLAYER_WEAPON_CHANGED, OnWeaponChanged);
        }

        protected override void OnPlayerCharacterSpawned()
        {
            // After chapter 1 the EnterArmory tutorial is marked complete here, before the base
            // spawn handling runs.
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                CompleteTutorial();
            }

            base.OnPlayerCharacterSpawned();

            // Candidates are picked only while operating is currently allowed.
            if (TryOperate())
            {
                PickCandidates();
            }
        }

        private void OnWeaponChanged(int prevWeaponTID, int currentWeaponTID)
        {
            // Candidates are keyed by weapon, so a weapon change re-picks them for the new weapon.
            if (TryOperate())
            {
                PickCandidates();
            }
        }

        public override void OnEnterPlayerSensor()
        {
            base.OnEnterPlayerSensor();

            // The intro talk starts automatically only before chapter 1 and before EnterArmory is
            // done, and only when TryTalk allows it.
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                return;
            }

            if (CheckCompleteTutorial())
            {
                return;
            }

            if (!TryTalk())
            {
                return;
            }

            Talk();
        }

        #endregion Event Methods

        #region Tutorial

        public override bool CheckComplete()
        {
            // Always false, whatever the tutorial state.
            return false;
        }

        protected override void OnCloseTalkbox()
        {
            // Everything here runs only for a talk that was actually started; otherwise closing
            // does nothing, and the base close is never called.
            if (IsStartTalk)
            {
                if (!CheckCompleteTutorial())
                {
                    UseTalk = false;
                    // The tutorial is completed straight through game data, and UseTalk is turned
                    // off.
                    GameApp.data.tutorial.Complete(TutorialName);

                    DespawnExclamation();
                }
                else
                {
                    if (TrySpawnInteraction())
                    {
                        SpawnInteraction();
                    }

                    if (TrySpawnTalkInteraction())
                    {
                        SpawnTalkInteraction();
                    }
                }

                // The cinematic ends and input is unlocked before the closed-talk event fires.
                ProCamera.XMainCamera.Instance.PlayDisappearCinematic();
                GameOption.UnlockCharacterInput();

                DeactiveProcess();
                CallOnClosedTalkEvent();

                // Both flags are reset so the NPC can be operated and talked to again.
                m_isOperated = false;
                IsStartTalk = false;
            }
        }

        #endregion Tutorial

        #region DialogStartWeaponEnhance

        protected void PickCandidates()
        {
            m_deckCandidates.Clear();

            WeaponNames currentWeaponName = GameApp.data.weapon.CurrentWeaponName;
            EnhanceNames[] savedEnhanceNames = GameApp.data.enhance.GetHankEnhanceListInArmory(currentWeaponName);
            if (savedEnhanceNames != null &&
                savedEnhanceNames.Length > 0)
            {
                // A saved list for this weapon takes priority and is used as is, with no new draw.
                m_deckCandidates.AddRange(savedEnhanceNames);
                return;
            }

            var myEnhanceNames = WeaponEx.GetUpgradableMyEnhances(currentWeaponName);
            var notMyEnhanceNames = WeaponEx.GetUpgradableNotMyEnhances(currentWeaponName, myEnhanceNames.ToArray());

            Deck<EnhanceNames> deck = new Deck<EnhanceNames>();
            deck.AddRange(notMyEnhanceNames);
            deck.Shuffle();

            int presetCount = 3;
            // Owned upgradable enhances come first and are topped up from the shuffled pool to
            // three. For example, owning one gives lackCount 2, so deck items 0 and 1 are added.
            // Owning three or more gives lackCount of zero or less, so only owned ones are used.
            int lackCount = presetCount - myEnhanceNames.Count;  // 아쉬운 갯수

            if (lackCount > 0)
            {
                for (int i = 0; i < lackCount; i++)
                {
                    myEnhanceNames.Add(deck.Get(i));
                }
            }

            m_deckCandidates.AddRange(myEnhanceNames);

            // Saved under the current weapon so later picks for it return this same list.
            GameApp.data.enhance.SetHankEnhanceListInArmory(currentWeaponName, m_deckCandidates.ToArray());
        }

        #endregion DialogStartWeaponEnhance

        #region Operate Methods

        public override bool TryTalkInCompleted()
        {
            return false;
        }

        public override bool TryOperate()
        {
            // 1등급 이상 && 강화가 없는 경우만 노출
            if (GameApp.data.affinity.FindAffinity(TID) < 1)
            {
                // Affinity below 1 blocks operating.
                return false;
            }

            // Any existing enhancement also blocks operating.
            if (GameApp.data.enhance.Enhances.Count > 0)
            {
                return false;
            }

            return base.TryOperate();
        }

        public override void Operate()
        {
            base.Operate();

            OpenDialog();

            CompleteTutorial(TutorialNames.OpenDialogWeaponEnhanceInArmory);
        }

        #endregion Operate Methods

        #region OnClosed StartWeaponEnhance Dialog

        protected void OpenDialog()
        {
            XDialog xdialog = DialogManager.Get(DialogNames.StartWeaponEnhance);
            if (xdialog != null)
            {
                xdialog.Open();

                // The candidate, price and affinity setters run only if the dialog is a
                // DialogStartWeaponEnhance; Setup runs either way.
                DialogStartWeaponEnhance dialogStartWeaponEnhance = xdialog as DialogStartWeaponEnhance;
                if (dialogStartWeaponEnhance != null)
                {
                    dialogStartWeaponEnhance.SetCandidate(m_deckCandidates.ToArray());
                    dialogStartWeaponEnhance.SetDescriptionCount(1);
                    dialogStartWeaponEnhance.SetAffinity(Affinity);
                    dialogStartWeaponEnhance.SetCurrency(EnhanceCurrency, EnhancePrice);
                }

                xdialog.Setup(null);
                xdialog.SetClosedCallback(OnClosedDialog);
            }
        }

        private void OnClosedDialog()
        {
            Operated();

            DespawnExclamation();

            WeaponNames currentWeaponName = GameApp.data.weapon.CurrentWeaponName;
            // Once the current weapon has at least one enhancement, m_isOperated stays true and
            // the interaction is removed; otherwise the flag is cleared so the dialog can open
            // again.
            if (GameApp.data.enhance.GetCount(currentWeaponName) >= 1)
            {
                m_isOperated = true;
                DespawnInteraction();
            }
            else
            {
                m_isOperated = false;
            }
        }

        #endregion OnClosed StartWeaponEnhance Dialog

        #region Spawn Methods

        protected override bool TrySpawnExclamation()
        {
            // The intro marker shows before both chapter 1 and EnterArmory are done.
            if (!CheckCompleteTutorial(TutorialNames.EnterChapter1) && !CheckCompleteTutorial(TutorialNames.EnterArmory))
            {
                return true;
            }

            if (GameApp.data.affinity.FindAffinity(TID) > 0)
            {
                if (!CheckCompleteTutorial(TutorialNames.OpenDialogWeaponEnhanceInArmory))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool TrySpawnInteraction()
        {
            // Interaction needs chapter 1 done, affinity above 0 and no enhancements at all, the
            // same gates as TryOperate apart from the base check.
            if (CheckCompleteTutorial(TutorialNames.EnterChapter1))
            {
                if (GameApp.data.affinity.FindAffinity(TID) > 0)
                {
                    // 강화가 없는 무기인 경우
                    if (GameApp.data.enhance.Enhances.Count == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Spawn Methods
    }
}
