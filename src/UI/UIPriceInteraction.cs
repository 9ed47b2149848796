/*
 * A price label that is red when the current currency check fails and white when it succeeds, and
 * that repaints on each currency update event while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIPriceInteraction
	/// </summary>
	public class UIPriceInteraction : UIPrice
	{
		protected override void OnStart()
		{
			base.OnStart();

			GlobalEvent<CurrencyNames>.Register(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdate);
		}

		protected override void OnRelease()
		{
			base.OnRelease();

			GlobalEvent<CurrencyNames>.Unregister(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdate);
		}

		private void OnCurrencyUpdate(CurrencyNames currency)
		{
			// Only activeSelf is checked, so a label under an inactive parent still refreshes.
			if (gameObject.activeSelf)
			{
				SetPriceText(m_price);
			}
		}

		protected override void SetPriceText(int price)
		{
			if (PriceText != null)
			{
				PriceText.SetText(price.ToPriceString());

				if (GameApp.data.currency.TryUse(m_currency, price))
				{
					PriceText.SetColor(Color.white);
				}
				else
				{
					PriceText.SetColor(Color.red);
				}
			}
		}
	}
}
