/*
 * Spawns gem pickups worth 1 each here; other currencies are ignored.
 */
using UnityEngine;

namespace ObmeRix
{
	public class DropObjectSpawnerFromPort : XBehaviour
	{
		public void Spawn(CurrencyNames currency, int spawnCount)
		{
			if (currency == CurrencyNames.Gem)
			{
				DropObjectEx.SpawnCurrency(spawnCount, 1, CurrencyNames.Gem, position);
			}
		}
	}
}
