/*
 * Moves a selection through a grid of child objects with directional input and scrolls the grid so
 * that the selected row stays near the top. Activate counts the rows. Each Move method shifts
 * m_selectedIndex only when the target stays inside the grid, then calls
 * RefreshAnchoredPositionOfGridRect. Cancel hands input back to InputModuleInParent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCBaseScrollView : XUIInputModule
    {
        public RectTransform GridRect;

        public GridLayoutGroup Grid;
        public GridLayoutGroup CrossGrid;

        public XUIInputModule InputModuleInParent;
        private int m_maxRow;

        protected override void OnInit()
        {
            base.OnInit();

            if (Grid != null)
            {
                GridRect = Grid.GetComponent<RectTransform>();
            }
        }

        public override void Activate()
        {
            base.Activate();

            if (Grid != null)
            {
                // Computes the ceiling of children over columns: 10 children in 4 columns give 2
                // full rows plus 1 partial row, so 3. It is recomputed on each Activate.
                m_maxRow = Mathf.FloorToInt(Grid.transform.childCount / Grid.constraintCount);
                if (Grid.transform.childCount % Grid.constraintCount > 0)
                {
                    m_maxRow++;
                }
            }
        }

        public override void Cancel()
        {
            base.Cancel();

            // Blocks this module and unblocks the parent, so input passes from one to the other.
            SetInputBlock(true);
            InputModuleInParent.SetInputBlock(false);
        }

        protected override void MoveLeft()
        {
            if (0 < m_selectedIndex)
            {
                m_selectedIndex -= 1;
                RefreshAnchoredPositionOfGridRect();
                m_isMove = true;
            }
        }

        protected override void MoveRight()
        {
            if (m_selectedIndex < Grid.transform.childCount - 1)
            {
                m_selectedIndex += 1;
                RefreshAnchoredPositionOfGridRect();
                m_isMove = true;
            }
        }

        protected override void MoveUp()
        {
            // Up and down move a whole row of constraintCount items and stop at the first and last
            // rows instead of wrapping.
            if (Grid.constraintCount <= m_selectedIndex)
            {
                m_selectedIndex -= Grid.constraintCount;
                RefreshAnchoredPositionOfGridRect();
                m_isMove = true;
            }
        }

        protected override void MoveDown()
        {
            if (m_selectedIndex + Grid.constraintCount < Grid.transform.childCount)
            {
                m_selectedIndex += Grid.constraintCount;
                RefreshAnchoredPositionOfGridRect();
                m_isMove = true;
            }
        }

        private void RefreshAnchoredPositionOfGridRect()
        {
            // Scrolls one row behind the selection: with 4 columns, index 9 is row 2, clamped to
            // 1, so the grid moves up 124 units; rows 0 and 1 both give 0.
            int row = Mathf.FloorToInt(m_selectedIndex / Grid.constraintCount);
            if (0 < m_maxRow)
            {
                row = Mathf.Clamp(row - 1, 0, m_maxRow);
            }
            GridRect.anchoredPosition = Vector3.up * 124.0f * row;
        }
    }
}
