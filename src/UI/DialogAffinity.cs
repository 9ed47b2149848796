/*
 * Drives a vertical list of affinity cards where exactly one card is selected at a time. While no
 * choice is decided, LateUpdate hands input to the base dialog, whose MoveUp and MoveDown
 * overrides clamp the selected index and flag a move. OnMove then refreshes the currency display,
 * the selection highlight and every card, and tweens the layout group to a preset position for
 * that index. Upgrades go through the selected card: TryUpgrade fills its progress bar to the
 * current hold rate, and Upgrade applies the upgrade, empties the bar and resets the hold.
 */
using DG.Tweening;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI {
    public class DialogAffinity : XDialog {
        public override DialogNames DialogName {
            get { return DialogNames.Affinity; }
        }

        /// <summary>
        /// Tween time in seconds; at 0.02 the list snaps almost instantly to the new position.
        /// </summary>
        private const float LAYOUT_MOVE_DURATION = 0.02f;

        public GridLayoutGroup LayoutGroup;
        public UCCurrency MyCurrency;
        public UCAffinityCard[] Cards;

        public NpcNames[] AffinityNpcNames = new NpcNames[] {
            NpcNames.Hank, NpcNames.Honk, NpcNames.Sophia,
            NpcNames.UncleMax, NpcNames.Rio, NpcNames.Angela,
            NpcNames.EO, NpcNames.Django
        };

        /// <summary>
        /// Local layout position for each selected index, read directly by MoveLayout. Indexes 0
        /// and 1 share y 0 and indexes 6 and 7 share y 1100, so the list only scrolls between them,
        /// 220 units per step; for example, selecting index 3 moves the layout to y 440.
        /// </summary>
        private Vector3[] m_positions = new Vector3[] {
            new Vector3(0f, 0f, 0f),
            new Vector3(0f, 0f, 0f),
            new Vector3(0f, 220f, 0f),
            new Vector3(0f, 440f, 0f),
            new Vector3(0f, 660f, 0f),
            new Vector3(0f, 880f, 0f),
            new Vector3(0f, 1100f, 0f),
            new Vector3(0f, 1100f, 0f),
        };

        /// <summary>
        /// Returns null when the selected index is past the end of Cards; the index never goes
        /// below 0 because MoveUp clamps it there.
        /// </summary>
        private UCAffinityCard CurrentCard {
            get {
                if (Cards.Length > m_selectedIndex) {
                    return Cards[m_selectedIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// Input is only polled until the base dialog marks a choice as decided.
        /// </summary>
        protected void LateUpdate() {
            if (!m_isDecided) {
                UpdateInput();
            }
        }

        /// <summary>
        /// The param array is not read; the dialog refreshes and places the layout for whatever
        /// index is already selected.
        /// </summary>
        public override void Setup(object[] param) {
            Refresh();
            MoveLayout();
        }

        /// <summary>
        /// Every card gets the same currency and prices, whether or not it is selected.
        /// </summary>
        public void SetCurrencyValue(CurrencyNames currencyName, int price, int additionalPrice) {
            for (int i = 0; i < Cards.Length; i++) {
                Cards[i].SetCurrencyValue(currencyName, price, additionalPrice);
            }
        }

        protected override void MoveUp() {
            // Clamped at 0, so pressing up on the first card leaves the index unchanged and
            // m_isMove unset, and no OnMove refresh follows.
            int previousIndex = Mathf.Max(0, m_selectedIndex - 1);
            if (m_selectedIndex != previousIndex) {
                m_selectedIndex = previousIndex;
                m_isMove = true;
            }
        }

        protected override void MoveDown() {
            // Clamped at MaxIndex from the base dialog; m_positions must have an entry for every
            // index up to it.
            int nextIndex = Mathf.Min(MaxIndex, m_selectedIndex + 1);
            if (m_selectedIndex != nextIndex) {
                m_selectedIndex = nextIndex;
                m_isMove = true;
            }
        }

        protected override void OnMove() {
            base.OnMove();

            Refresh();
            MoveLayout();
        }

        protected void MoveLayout() {
            if (LayoutGroup != null) {
                // There is no bounds check here, so m_selectedIndex must stay inside m_positions.
                Vector3 position = m_positions[m_selectedIndex];
                if (LayoutGroup.transform != null) {
                    LayoutGroup.transform.DOLocalMove(position, LAYOUT_MOVE_DURATION);
                }
            }
        }

        /// <summary>
        /// Returns true only when a card is selected and that card accepts the upgrade; only then
        /// is its bar set to UICommand.upgradeRate.
        /// </summary>
        protected override bool TryUpgrade() {
            if (CurrentCard != null && CurrentCard.TryUpgrade()) {
                SetUpgradeProgressBarFillAmount();
                return true;
            }

            return false;
        }

        /// <summary>
        /// ResetHold runs even when no card is selected, so the hold state is cleared either way.
        /// </summary>
        protected override void Upgrade() {
            base.Upgrade();

            if (CurrentCard != null) {
                CurrentCard.Upgrade();
                // The bar is emptied after the upgrade so the next hold starts filling from zero.
                CurrentCard.SetUpgradeProgressBarFillAmount(0f);
                Refresh();
            }

            ResetHold();
        }

        private void SetUpgradeProgressBarFillAmount() {
            if (CurrentCard != null) {
                CurrentCard.SetUpgradeProgressBarFillAmount(UICommand.upgradeRate);
            }
        }

        /// <summary>
        /// Currency is refreshed first, then the highlight, then each card's own contents.
        /// </summary>
        void Refresh() {
            RefreshCurrency();
            RefreshSelect();
            RefreshCard();
        }

        void RefreshCard() {
            for (int i = 0; i < Cards.Length; i++) {
                Cards[i].Refresh();
            }
        }

        void RefreshCurrency() {
            if (MyCurrency != null) {
                MyCurrency.RefreshText();
            }
        }

        /// <summary>
        /// Selects the card at m_selectedIndex and deselects every other card, so at most one card
        /// is highlighted.
        /// </summary>
        void RefreshSelect() {
            for (int i = 0; i < Cards.Length; ++i) {
                if (i == m_selectedIndex) {
                    Cards[i].Select();
                } else {
                    Cards[i].Deselect();
                }
            }
        }
    }
}
