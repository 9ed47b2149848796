/*
 * Shows one currency amount with its icon. In the default mode it follows the player's wallet: it
 * listens for updated and failed-update events for its currency, then shows the new amount, or
 * blinks red and punches the text on failure. With IsNotPlayerCurrency set, it shows the fixed
 * Value instead and listens to no events. In that mode RefreshFontColor tints the text white or
 * red depending on whether TryUse accepts the amount.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using DG.Tweening;

namespace ObmeRix.UI
{
    public class UCCurrency : XBehaviour
    {
        public CurrencyNames Name;
        /// <summary>
        /// Only read when IsNotPlayerCurrency is true.
        /// </summary>
        public int Value;
        public UCBaseImage Icon;
        public UCBaseText Text;
        public UITextBackground TextBackground;
        public bool IsBlockTween = false;
        public bool IsPixelCurrencyIcon = false;
        public bool IsNotPlayerCurrency = false;

        protected override void OnStart()
        {
            base.OnStart();
            RefreshCurrencyIcon();
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            // Register and Unregister test the same flag, so handlers are added and removed as a
            // pair.
            if (!IsNotPlayerCurrency)
            {
                GlobalEvent<CurrencyNames>.Register(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdate);
                GlobalEvent<CurrencyNames>.Register(GlobalEventType.CURRENCY_UPDATE_FAILED, OnCurrencyUpdateFailed);
            }
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            if (!IsNotPlayerCurrency)
            {
                GlobalEvent<CurrencyNames>.Unregister(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdate);
                GlobalEvent<CurrencyNames>.Unregister(GlobalEventType.CURRENCY_UPDATE_FAILED, OnCurrencyUpdateFailed);
            }
        }

        private void OnCurrencyUpdate(CurrencyNames currencyName)
        {
            // Events for other currencies are ignored; each instance reacts only to its own Name.
            if (Name == currencyName)
            {
                int value = GameApp.data.currency.Get(Name);
                SetText(value.ToString());
            }
        }

        private void OnCurrencyUpdateFailed(CurrencyNames currencyName)
        {
            if (Name == currencyName)
            {
                BlinkRed();
                PunchScale1RewindText();
            }
        }

        public void RefreshCurrencyIcon()
        {
            if (Icon != null)
            {
                if (IsPixelCurrencyIcon)
                {
                    Icon.SetPixelCurrencyIcon(Name);
                }
                else
                {
                    Icon.SetCurrencyIcon(Name);
                }
            }
        }

        public void RefreshText()
        {
            if (!IsNotPlayerCurrency)
            {
                int value = GameApp.data.currency.Get(Name);
                SetText(value.ToString());
            }
            else
            {
                SetText(Value.ToString());
            }
        }

        public void RefreshFontColor()
        {
            // Player-currency displays are never recolored here.
            if (!IsNotPlayerCurrency)
            {
                return;
            }
            if (GameApp.data == null)
            {
                return;
            }
            // White when TryUse(Name, Value) returns true, red otherwise.
            if (GameApp.data.currency.TryUse(Name, Value))
            {
                SetTextColor(Color.white);
            }
            else
            {
                SetTextColor(Color.red);
            }
        }

        public void ActivateIcon()
        {
            if (Icon != null)
            {
                Icon.SetActive(true);
            }
        }

        public void DeactivateIcon()
        {
            if (Icon != null)
            {
                Icon.SetActive(false);
            }
        }

        public void SetText(string content)
        {
            if (Text != null)
            {
                Text.SetText(content);
            }
            // The background is resized after every text change so it fits the new content.
            ResizeBackground();
        }

        public void SetTextColor(Color color)
        {
            if (Text != null)
            {
                Text.SetColor(color);
            }
        }

        public void ResetTextColor()
        {
            if (Text != null)
            {
                Text.SetColor(Color.white);
            }
        }

        private void PunchScale1RewindText()
        {
            if (Text != null)
            {
                Text.PunchScale1Rewind();
            }
        }

        private void BlinkRed()
        {
            SetTextColor(Color.red);
            // After 0.15 s the color goes back to white, not to an earlier color; this only runs
            // for player currencies, which RefreshFontColor never tints.
            CoroutineNextTimer(0.15f, ResetTextColor);
        }

        private void ResizeBackground()
        {
            if (TextBackground != null)
            {
                TextBackground.ResizeBackground();
            }
        }
    }
}
