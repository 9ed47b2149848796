/*
 * Dialog that shows one card per save slot in a horizontal row and lets the player move a
 * highlight left or right and confirm one card. Setup gives each card its array index as its slot
 * number and then calls OnMove to mark the starting card. The selection state (m_selectedIndex,
 * m_isMove, m_isDecided, MaxIndex) comes from XDialog, whose input handling calls these overrides.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ObmeRix.UI {
    public class DialogSelectSaveSlot : XDialog {

        public RectTransform Rect;
        public UCSelectSaveSlotCard[] Cards;


        public override DialogNames DialogName { get { return DialogNames.SelectSaveSlot; } }


        public override void Setup(object[] param) {
            base.Setup(param);

            if (Cards != null) {
                for (int i = 0; i < Cards.Length; i++) {
                    Cards[i].Setup(i);
                }
            }

            OnMove();
        }

        private void LateUpdate() {
            // Input is polled only until a card has been decided, so the player cannot move the
            // highlight during the close delay.
            if (!m_isDecided) {
                this.UpdateInput();
            }
        }

        #region Control

        protected override void MoveLeft() {
            // The index is clamped at 0, so pressing left on the first card changes nothing and
            // leaves m_isMove unset.
            var index = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != index) {
                m_selectedIndex = index;
                m_isMove = true;
            }
        }

        protected override void MoveRight() {
            // The index is clamped at MaxIndex, so pressing right on the last allowed card does
            // nothing.
            var index = Mathf.Min(MaxIndex, m_selectedIndex + 1);
            if (m_selectedIndex != index) {
                m_selectedIndex = index;
                m_isMove = true;
            }
        }

        protected override void OnMove() {
            base.OnMove();

            if (Cards != null) {
                for (int i = 0; i < Cards.Length; i++) {
                    if (i == m_selectedIndex) {
                        Cards[i].Select();
                    } else {
                        Cards[i].Deselect();
                    }
                }
            }
        }

        protected override void Decide() {
            base.Decide();

            if (Cards != null) {
                // This skips the card call when m_selectedIndex is past the last card, but the
                // dialog still closes after 2 seconds.
                if (Cards.Length > m_selectedIndex) {
                    Cards[m_selectedIndex].Decide();
                }
            }
            Close(2f);
        }

        #endregion Control

    }
}
