/*
 * An input currency and count paired with an output currency and count, for trades.
 */
using System;

namespace ObmeRix
{
	[Serializable]
	public class TradeItem
	{
		public CurrencyNames Input;

		public int InputCount;

		public CurrencyNames Output;

		public int OutputCount;
	}
}
