/*
 * Drives a paged difficulty picker with ten pages, one per level from 1 to 10, where the page
 * index is always the level minus one. Setup reads the stored difficulty and the highest unlocked
 * difficulty, then opens on the stored level. Each move or decision calls Refresh, which rebuilds
 * the title, the clear record, the selected and cleared marks and the arrows. It then shows either
 * the reward and penalty texts or a locked notice. Deciding on an unlocked page writes the level
 * back to the stage data, and LateUpdate keeps polling input because Decide clears the decided
 * flag again.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
    public class DialogDifficulty : XDialog
    {
        public UCBaseImage LeftArrow;
        public UCBaseImage RightArrow;
        public UCBaseText TitleText;
        public UCBaseText SubTitleText;
        public UCBaseText LockedPageText;
        public UCBaseText SelectedText;
        public UCBaseText ClearedText;
        /// <summary>
        /// SetupEffectTexts reads positions 0 to 2 by fixed index: reward lines for gems, coins and
        /// chips, in that order.
        /// </summary>
        public UCBaseText[] EffectTexts;
        /// <summary>
        /// Positions 0 to 2 hold the elite damage, boss damage and risk charge speed lines, in that
        /// order, read by fixed index.
        /// </summary>
        public UCBaseText[] SideEffectTexts;

        /// <summary>
        /// Only read in Setup, to choose the opening page.
        /// </summary>
        private int m_originDifficulty;
        /// <summary>
        /// Highest level the player may pick; pages above it are shown as locked.
        /// </summary>
        private int m_maxDifficulty;

        private const int MIN_DIFFICULTY = 1;
        private const int MAX_DIFFICULTY = 10;

        public override DialogNames DialogName { get { return DialogNames.Difficulty; } }

        public override void Setup(object[] param)
        {
            base.Setup(param);

            m_originDifficulty = GameApp.data.stage.GetDifficulty();
            m_maxDifficulty = GameApp.data.stage.GetMaxDifficulty();

            // A stored level of 0 or below opens page 0, and a stored level of 4 opens page 3.
            m_selectedIndex = Mathf.Max(0, m_originDifficulty - 1);

            // All ten pages can be browsed, locked ones included; only Decide is limited by
            // m_maxDifficulty.
            MaxIndex = MAX_DIFFICULTY - 1;

            Refresh();
        }

        private void Refresh()
        {
            int selectedDifficulty = m_selectedIndex + 1;

            SetupTitleText(selectedDifficulty);
            SetupSubTitleText(selectedDifficulty);
            SetupSelectedText(selectedDifficulty);
            // SetupCleared sets the colors of both effect lists here, before those lists are
            // filled or hidden below.
            SetupCleared(selectedDifficulty);
            SetupPageArrows();

            // Example: with m_maxDifficulty 3, index 4 gives level 5, which is above 3, so the
            // effect lines are hidden and the locked notice shown.
            if (selectedDifficulty <= m_maxDifficulty)
            {
                SetupEffectTexts(selectedDifficulty);
                SetupSideEffectTexts(m_selectedIndex + 1);

                // Clears any locked notice left over from a previously shown locked page.
                ResetLockedPageText();
            }
            else
            {
                DeactivateEffectTexts();
                DeactivateSideEffectTexts();

                SetupLockedPageText();
            }
        }

        private void SetupTitleText(int level)
        {
            if (TitleText != null)
            {
                string title = string.Format("ASSAULT LEVEL <color=#FFB400>{0}</color>", level);
                TitleText.SetText(title);
            }
        }

        private void SetupSubTitleText(int level)
        {
            if (SubTitleText != null)
            {
                // Takes the fastest recorded clear at this level; null means no clear yet, and a
                // fixed "none" string is shown instead.
                GameClearStatistic stat = GameApp.data.statistics.GetShortestGameClearStatistic(level);
                if (stat == null)
                {
                    string subTitle = JsonDataManager.FindStringClone("Assault_Level_SubTitle_None");
                    SubTitleText.SetText(subTitle);
                    return;
                }

                string format = JsonDataManager.FindStringClone("Assault_Level_SubTitle");
                string weaponName = StringGetter.GetColorWeaponName(stat.WeaponTID);
                string time = stat.ClearTime.ToTimeString();
                // The localized format receives the clear time as {0} and the colored weapon name
                // as {1}.
                string content = string.Format(format, time, weaponName);

                SubTitleText.SetText(content);
            }
        }

        private void SetupEffectTexts(int level)
        {
            if (EffectTexts != null)
            {
                if (EffectTexts[0] != null)
                {
                    EffectTexts[0].SetActive(true);
                    EffectTexts[0].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyGemAcquisition, level));
                }

                if (EffectTexts[1] != null)
                {
                    EffectTexts[1].SetActive(true);
                    EffectTexts[1].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyCoinAcquisition, level));
                }

                if (EffectTexts[2] != null)
                {
                    EffectTexts[2].SetActive(true);
                    EffectTexts[2].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyChipAcquisition, level));
                }
            }
        }

        private void SetupSideEffectTexts(int level)
        {
            if (SideEffectTexts != null)
            {
                if (SideEffectTexts[0] != null)
                {
                    SideEffectTexts[0].SetActive(true);
                    SideEffectTexts[0].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyEliteAttackDamage, level));
                }

                if (SideEffectTexts[1] != null)
                {
                    SideEffectTexts[1].SetActive(true);
                    SideEffectTexts[1].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyBossAttackDamage, level));
                }

                if (SideEffectTexts[2] != null)
                {
                    SideEffectTexts[2].SetActive(true);
                    SideEffectTexts[2].SetText(
                        StringGetter.GetDifficultyDesc(BuffNames.StageDifficultyRiskLevelChargeSpeed, level));
                }
            }
        }

        private void SetupPageArrows()
        {
            if (LeftArrow != null)
            {
                // An arrow shows only when a further page exists in that direction: there is no
                // left arrow on page 0 and no right arrow on page 9.
                LeftArrow.SetActive(m_selectedIndex > 0);
            }
            if (RightArrow != null)
            {
                RightArrow.SetActive(m_selectedIndex < MaxIndex);
            }
        }

        private void SetupLockedPageText()
        {
            if (LockedPageText != null)
            {
                string text = JsonDataManager.FindStringClone("Assault_Level_Locked_Page");
                LockedPageText.SetText(text);
            }
        }

        private void SetupSelectedText(int level)
        {
            if (SelectedText != null)
            {
                // Reads the stored difficulty each time rather than the value from Setup, so after
                // Decide the mark appears on the newly chosen page.
                int curDifficulty = GameApp.data.stage.GetDifficulty();
                bool isSelected = curDifficulty == level;

                SelectedText.SetActive(isSelected);
            }
        }

        private void PunchScale2RewindSelectedText()
        {
            if (SelectedText != null)
            {
                SelectedText.PunchScaleShort1Rewind();
            }
        }

        private void SetupCleared(int level)
        {
            // Clear state is checked per weapon, so the same level can show as cleared for one
            // weapon and open for another.
            int weaponTID = GameApp.data.weapon.CurrentWeaponTID;
            bool isCleared = GameApp.data.statistics.CheckClearedDifficulty(weaponTID, level);
            if (ClearedText != null)
            {
                ClearedText.SetActive(isCleared);
            }

            // Cleared levels dim both effect lists to gray; any other level restores them to
            // white.
            if (isCleared)
            {
                SetEffectTextColor(Color.gray);
                SetSideEffectTextColor(Color.gray);
            }
            else
            {
                SetEffectTextColor(Color.white);
                SetSideEffectTextColor(Color.white);
            }
        }

        private void DeactivateEffectTexts()
        {
            if (EffectTexts != null)
            {
                for (int i = 0; i < EffectTexts.Length; i++)
                {
                    if (EffectTexts[i] != null)
                    {
                        EffectTexts[i].SetActive(false);
                    }
                }
            }
        }

        private void DeactivateSideEffectTexts()
        {
            if (SideEffectTexts != null)
            {
                for (int i = 0; i < SideEffectTexts.Length; i++)
                {
                    if (SideEffectTexts[i] != null)
                    {
                        SideEffectTexts[i].SetActive(false);
                    }
                }
            }
        }

        private void ResetLockedPageText()
        {
            if (LockedPageText != null)
            {
                LockedPageText.ResetText();
            }
        }

        private void SetEffectTextColor(Color color)
        {
            if (EffectTexts != null)
            {
                for (int i = 0; i < EffectTexts.Length; i++)
                {
                    if (EffectTexts[i] != null)
                    {
                        EffectTexts[i].SetColor(color);
                    }
                }
            }
        }

        private void SetSideEffectTextColor(Color color)
        {
            if (SideEffectTexts != null)
            {
                for (int i = 0; i < SideEffectTexts.Length; i++)
                {
                    if (SideEffectTexts[i] != null)
                    {
                        SideEffectTexts[i].SetColor(color);
                    }
                }
            }
        }

        protected void LateUpdate()
        {
            // Decide sets m_isDecided back to false, so this keeps reading input after a choice is
            // made.
            if (m_isDecided == false)
            {
                UpdateInput();
            }
        }

        protected override void MoveLeft()
        {
            // Clamps at page 0; when already there the index stays the same, so no move is flagged
            // and the arrow does not punch.
            int maxIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;

                OnMoveLeft();
            }
        }

        protected override void MoveRight()
        {
            // Clamps at MaxIndex, page 9, in the same way MoveLeft clamps at 0.
            int maxIndex = Mathf.Min(MaxIndex, m_selectedIndex + 1);
            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;

                OnMoveRight();
            }
        }

        private void OnMoveLeft()
        {
            if (LeftArrow != null)
            {
                LeftArrow.PunchScale2Rewind();
            }
        }

        private void OnMoveRight()
        {
            if (RightArrow != null)
            {
                RightArrow.PunchScale2Rewind();
            }
        }

        protected override void OnMove()
        {
            base.OnMove();
            // Rebuilds every text for the page the move landed on.
            Refresh();
        }

        protected override void Decide()
        {
            base.Decide();

            int difficulty = m_selectedIndex + 1;
            // Locked pages are ignored here: nothing is stored and no effect plays.
            if (difficulty <= m_maxDifficulty)
            {
                GameApp.data.stage.SetDifficulty(difficulty);
                // Refresh runs after storing, so SetupSelectedText sees the new level and shows
                // the mark before it is punched.
                Refresh();
                PunchScale2RewindSelectedText();
            }

            // Clearing the flag keeps LateUpdate calling UpdateInput, so the player can keep
            // browsing and choosing.
            m_isDecided = false;
        }
    }
}
