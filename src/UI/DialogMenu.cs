/*
 * Shows a two-row menu over the player's core items and gear items, with stats and HP and MP bars
 * refreshed on open. Input goes to one receiver at a time: LateUpdate feeds the dialog itself
 * while it is unblocked, and otherwise the first unblocked scroll view. Deciding a row that has
 * items unblocks that scroll view, blocks the other view and the dialog, and hides the row
 * highlight. When the dialog is later unblocked, SetInputBlock redraws the highlight.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class DialogMenu : XDialog
    {
        public Transform Rect;
        public Image[] SelectedImages;
        public UCStatText[] StatTexts;
        public UCCoreItemScrollView CoreItemScrollView;
        public UCGearItemScrollView GearItemScrollView;
        public UIProgressBar HPProgressBar;
        public UIProgressBar MPProgressBar;

        public override DialogNames DialogName { get { return DialogNames.Menu; } }

        public override void Open()
        {
            base.Open();

            // Both scroll views start blocked, so input after opening is read by the dialog's own
            // row selection.
            CoreItemScrollView.SetInputBlock(true);
            GearItemScrollView.SetInputBlock(true);

            CoreItemScrollView.Activate();
            GearItemScrollView.Activate();

            UpdateStats();
            UpdateSelected();
            UpdateProgressBars();
        }

        protected void LateUpdate()
        {
            // Checks go dialog first, then core, then gear; only one UpdateInput runs per frame.
            if (InputBlock == false)
            {
                UpdateInput();
                return;
            }

            if (CoreItemScrollView.InputBlock == false)
            {
                CoreItemScrollView.UpdateInput();
                return;
            }

            if (GearItemScrollView.InputBlock == false)
            {
                GearItemScrollView.UpdateInput();
            }
        }

        public override void SetInputBlock(bool value)
        {
            base.SetInputBlock(value);

            // Unblocking means control has come back from a scroll view, so the row highlight
            // hidden by Decide is shown again.
            if (value == false)
            {
                UpdateSelected();
            }
        }

        protected override void MoveUp()
        {
            int maxIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;
            }
        }

        protected override void MoveDown()
        {
            // Only rows 0 and 1 exist, so the index stops at 1 here and at 0 in MoveUp.
            int maxIndex = Mathf.Min(1, m_selectedIndex + 1);
            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;
            }
        }

        protected override void OnMove()
        {
            UpdateSelected();
        }

        protected void SelectFirstItem()
        {
            UpdateSelected();
        }

        protected void UpdateProgressBars()
        {
            // With no player character, the bars keep whatever values they last showed.
            if (CharacterManager.playerCharacter == null)
            {
                return;
            }

            Vital vital = CharacterManager.playerCharacter.MyVital;
            if (HPProgressBar != null)
            {
                HPProgressBar.SetFillAmount(vital.HealthRate);
                HPProgressBar.SetValueText(vital.CurrentHealth, vital.MaxHealth);
            }

            if (MPProgressBar != null)
            {
                MPProgressBar.SetFillAmount(vital.ManaRate);
                MPProgressBar.SetValueText(vital.CurrentMana, vital.MaxMana);
            }
        }

        protected void UpdateStats()
        {
            for (int i = 0; i < StatTexts.Length; i++)
            {
                StatTexts[i].Refresh();
            }
        }

        protected void UpdateSelected()
        {
            for (int i = 0; i < SelectedImages.Length; i++)
            {
                // Only the image at m_selectedIndex is enabled; every other one is disabled.
                SelectedImages[i].enabled = (i == m_selectedIndex);
            }
        }

        protected override void Decide()
        {
            base.Decide();

            // 기능키 활성화
            if (m_selectedIndex == 0)
            {
                // 아이템이 없다면 입력을 차단한다.
                if (CoreItemScrollView.MyCoreItems.Count == 0)
                {
                    // Returning here leaves the dialog unblocked, so the player stays on the row
                    // list.
                    return;
                }

                CoreItemScrollView.SetInputBlock(false);
                CoreItemScrollView.SelectFirstItem();

                GearItemScrollView.SetInputBlock(true);
            }
            else if (m_selectedIndex == 1)
            {
                // 아이템이 없다면 입력을 차단한다.
                if (GearItemScrollView.MyGearItems.Count == 0)
                {
                    return;
                }

                GearItemScrollView.SetInputBlock(false);
                GearItemScrollView.SelectFirstItem();

                CoreItemScrollView.SetInputBlock(true);
            }
            else
            {
                return;
            }

            // Records which row handed input over to a scroll view.
            m_decidedIndex = m_selectedIndex;

            // 입력을 막는다.
            if (InputBlock == false)
            {
                // InputBlock is false here, so this always blocks the dialog; SetInputBlock(true)
                // does not redraw the highlight, and the loop below then hides it.
                SetInputBlock(!InputBlock);
            }

            for (int i = 0; i < SelectedImages.Length; i++)
            {
                SelectedImages[i].enabled = false;
            }
        }
    }
}
