/*
 * Drives the display settings panel as a single list: the first entries are option items and the
 * remaining entries are resolution toggles. Activate shows the panel, sets the index range, loads
 * each item's current state and marks the current resolution. Moving up and down wraps around the
 * whole list. Deciding routes to the item or to the toggle group, and Cancel hides the panel and
 * gives input back to the parent dialog.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    [Serializable]
    public class XResolution
    {
        public int ScreenWidth;
        public int ScreenHeight;
    }

    public class UCDisplayControl : XUIInputModule
    {
        public GameObject Rect;
        public XDialog DialogParent;
        public XResolution[] ResolutionOptions;
        public bool IsFullScreen;
        public UCDisplayControlItem[] Items;
        public UIToggleGroup ToggleGroup;

        public override void Activate()
        {
            base.Activate();

            ActivateRect();
            // MaxIndex must be set before OnMove below uses the combined index.
            SetMaxIndex();

            SetupItems();
            SetupToggles();

            OnMove();
        }

        public override void Deactivate()
        {
            base.Deactivate();

            DeactivateRect();
            // Blocks itself, so the parent dialog's LateUpdate stops forwarding input here.
            SetInputBlock(true);
        }

        public override void Cancel()
        {
            base.Cancel();

            Deactivate();
            // Hands input back to the parent dialog and cancels its toggle group.
            DeactivateDialog();
        }

        public void DeactivateDialog()
        {
            if (DialogParent != null)
            {
                DialogParent.SetInputBlock(false);
                DialogParent.CancelToggleGroup();
            }
        }

        protected override void MoveUp()
        {
            // Wraps around: moving up from 0 goes to MaxIndex.
            int maxIndex = m_selectedIndex - 1;
            if (maxIndex < 0)
            {
                maxIndex = MaxIndex;
            }

            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;
            }
        }

        protected override void MoveDown()
        {
            // Wraps around: moving down from MaxIndex goes to 0.
            int maxIndex = m_selectedIndex + 1;
            if (maxIndex > MaxIndex)
            {
                maxIndex = 0;
            }

            if (m_selectedIndex != maxIndex)
            {
                m_selectedIndex = maxIndex;
                m_isMove = true;
            }
        }

        protected override void OnMove()
        {
            base.OnMove();

            // Items occupy indices 0 to Items.Length - 1, and toggles follow. Example: with 3
            // items, index 5 is toggle 2, while index 1 focuses item 1 and passes -2 to the toggle
            // group.
            int toggleStartIndex = Items.Length;
            if (toggleStartIndex > m_selectedIndex)
            {
                for (int i = 0; i < toggleStartIndex; i++)
                {
                    if (i == m_selectedIndex)
                    {
                        Items[i].Select();
                    }
                    else
                    {
                        Items[i].Deselect();
                    }
                }
            }
            else
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].Deselect();
                }
            }

            // Called in both cases; the offset is negative while an item is focused.
            ToggleGroup.Move(m_selectedIndex - toggleStartIndex);
        }

        protected override void Decide()
        {
            base.Decide();

            int toggleStartIndex = Items.Length;
            if (toggleStartIndex > m_selectedIndex)
            {
                for (int i = 0; i < toggleStartIndex; i++)
                {
                    if (i == m_selectedIndex)
                    {
                        // The item's bool result is not used; OnSeclet runs after either the item
                        // or the toggle decision.
                        Items[i].Decide();
                        OnSeclet();
                        return;
                    }
                }
            }
            else
            {
                ToggleGroup.Decide();
                OnSeclet();
            }
        }

        private void ActivateRect()
        {
            if (Rect != null)
            {
                Rect.SetActive(true);
            }
        }

        private void DeactivateRect()
        {
            if (Rect != null)
            {
                Rect.SetActive(false);
            }
        }

        private void SetMaxIndex()
        {
            // Starts at -1 so the sum is the last valid index: 3 items and 4 toggles give a
            // MaxIndex of 6.
            int maxIndex = -1;
            if (Items != null)
            {
                maxIndex += Items.Length;
            }
            if (ToggleGroup != null)
            {
                maxIndex += ToggleGroup.GetToggleCount();
            }
            MaxIndex = maxIndex;
        }

        private void SetupItems()
        {
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].Setup();
                }
            }
        }

        private void SetupToggles()
        {
            if (ToggleGroup != null &&
                ResolutionOptions != null)
            {
                int screenWidth = GameOption.ScreenWidth;
                int screenHeight = GameOption.ScreenHeight;
                for (int i = 0; i < ResolutionOptions.Length; i++)
                {
                    // Decides the toggle whose option equals the current screen size; when none
                    // matches, no toggle is decided here.
                    if (ResolutionOptions[i].ScreenWidth == screenWidth &&
                        ResolutionOptions[i].ScreenHeight == screenHeight)
                    {
                        ToggleGroup.Decide(i);
                    }
                }
            }
        }

        public void DecideResolution(int toggleIndex)
        {
            // Indices beyond the end of the option array are ignored.
            if (ResolutionOptions.Length > toggleIndex)
            {
                int width = ResolutionOptions[toggleIndex].ScreenWidth;
                int height = ResolutionOptions[toggleIndex].ScreenHeight;

                GameOption.SetScreenSize(width, height);
                // The border update is scheduled on the real-time timer 0.1 s after the size
                // change.
                CoroutineNextRealTimer(0.1f, GameOption.UpdateBorderless);
            }
        }
    }
}
