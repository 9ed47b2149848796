/*
 * Trade dialog that lists trade rows from top to bottom next to the player's currency counts, and
 * can be made to follow a world object. Setup fills the rows from a TradeItem array and refreshes
 * the currency texts. Up and down move a selection clamped to 0..MaxIndex, and OnMove highlights
 * the selected row. Decide runs the selected row's trade and then rechecks every row's cost.
 */
using UnityEngine;

namespace ObmeRix.UI {

    public class DlgTradeInformation : XDialog {

        public UCTradeItem[] Items;
        public UCCurrency[] PlayerCurrencies;
        public UIFollowObject FollowObject;

        public override DialogNames DialogName { get { return DialogNames.Trade; } }


        protected void LateUpdate() {
            // Input stops once m_isDecided is set, which happens in the base class because Decide
            // here does not call base.Decide.
            if (!m_isDecided) {
                this.UpdateInput();
            }
        }

        #region Refresh

        public override void Setup(object[] param) {
            // param must be a TradeItem array. Rows beyond its length are hidden.
            TradeItem[] tradeItem = (TradeItem[])param;

            for (int i = 0; i < Items.Length; i++) {
                if (tradeItem.Length > i) {
                    Items[i].gameObject.SetActive(true);
                    Items[i].Setup(tradeItem[i]);
                } else {
                    // UCTradeItem.Setup reads fields from its argument, so a null cannot be
                    // passed; the unused row is hidden instead.
                    Items[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < PlayerCurrencies.Length; i++) {
                // The currency texts are refreshed once per Setup; Decide does not refresh them
                // after a trade.
                this.PlayerCurrencies[i].RefreshText();
            }

            OnMove();
        }

        #endregion Refresh

        #region Follow

        public override void SetFollowing(Transform target) {
            // Without a FollowObject assigned, the call does nothing.
            if (this.FollowObject != null) {
                this.FollowObject.Setup(target);
            }
        }

        #endregion Follow

        #region Control

        protected override void MoveUp() {
            var index = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != index) {
                m_selectedIndex = index;
                m_isMove = true;
            }
        }

        protected override void MoveDown() {
            var index = Mathf.Min(MaxIndex, m_selectedIndex + 1);
            if (m_selectedIndex != index) {
                m_selectedIndex = index;
                m_isMove = true;
            }
        }

        protected override void Decide() {
            // This runs the row matching m_selectedIndex; if the index is past the last row, no
            // trade happens.
            for (int i = 0; i < Items.Length; i++) {
                if (m_selectedIndex == i) {
                    Items[i].Decide();
                    break;
                }
            }
            // Every row is rechecked, not only the traded one, because one trade changes the
            // balances that all rows are colored against.
            for (int i = 0; i < Items.Length; i++) {
                Items[i].RefreshInputCurrency();
            }
        }

        protected override void OnMove() {
            base.OnMove();

            for (int i = 0; i < Items.Length; i++) {
                if (m_selectedIndex == i) {
                    Items[i].Select();
                } else {
                    Items[i].Deselect();
                }
            }
        }

        #endregion Control

    }

}
