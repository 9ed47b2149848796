/*
 * One trade row, made of an input cost and an output reward. Setup copies the names and amounts
 * from a TradeItem and colors the cost. RefreshInputCurrency tints the cost text and the arrow
 * white when TryUse passes for the input amount and red when it does not. Decide runs the same
 * TryUse check, then calls Use on the input currency and Add on the output currency.
 */
using UnityEngine;

namespace ObmeRix.UI {

    public class UCTradeItem : XBehaviour {

        public UCCurrency InputCurrency;
        public UCCurrency OutputCurrency;
        public UCBaseImage FocusImage;
        public UCBaseImage ArrowImage;

        public CurrencyNames InputCurrencyName;
        public CurrencyNames OutputCurrencyName;

        private int m_inputCurrencyCount;
        private int m_outputCurrencyCount;


        public void Setup(TradeItem item) {
            if (this.InputCurrency != null) {
                this.InputCurrency.Name = item.Input;
                this.InputCurrency.SetText(item.InputCount.ToString());
                // The amounts are stored separately from the label text because both
                // RefreshInputCurrency and Decide read them.
                this.m_inputCurrencyCount = item.InputCount;

                // The cost is colored right away, so a row the player cannot afford shows red as
                // soon as it appears; this happens only when InputCurrency is assigned.
                RefreshInputCurrency();
            }

            if (this.OutputCurrency != null) {
                this.OutputCurrency.Name = item.Output;
                this.OutputCurrency.SetText(item.OutputCount.ToString());
                this.m_outputCurrencyCount = item.OutputCount;
            }
        }

        public void RefreshInputCurrency() {
            // The check uses the currency name that Setup wrote onto the InputCurrency widget.
            if (GameApp.data.currency.TryUse(this.InputCurrency.Name, this.m_inputCurrencyCount)) {
                this.InputCurrency.SetTextColor(Color.white);
                this.ArrowImage.SetColor(Color.white);
            } else {
                this.InputCurrency.SetTextColor(Color.red);
                this.ArrowImage.SetColor(Color.red);
            }
        }

        public void Select() {
            if (FocusImage != null) {
                FocusImage.SetActive(true);
            }
        }

        public void Deselect() {
            if (FocusImage != null) {
                FocusImage.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true only when the trade goes through; the arrow punch plays on every press,
        /// whether the row is affordable or not.
        /// </summary>
        public bool Decide() {
            if (this.ArrowImage != null) {
                this.ArrowImage.PunchPosition1Rewind();
            }

            // This checks and spends the serialized InputCurrencyName and pays out
            // OutputCurrencyName, using the amounts stored by Setup.
            if (GameApp.data.currency.TryUse(InputCurrencyName, this.m_inputCurrencyCount)) {
                GameApp.data.currency.Use(InputCurrencyName, this.m_inputCurrencyCount);
                GameApp.data.currency.Add(OutputCurrencyName, this.m_outputCurrencyCount);
                return true;
            }

            return false;
        }

    }

}
