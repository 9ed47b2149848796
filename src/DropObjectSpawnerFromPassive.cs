/*
 * Spawns the drop set by a passive's data. The count and value grow with the passive entity's
 * level, and DropObjectEx places the pickups at this object's position. Setup must run before
 * Spawn, because Spawn reads the Data that Setup loads.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class DropObjectSpawnerFromPassive : XBehaviour
	{
		public PassiveEntity Entity;
		public PassiveData Data;

		public void Setup()
		{
			Data = JsonDataManager.FindPassiveDataClone(Entity.PassiveName);
		}

		public void Spawn()
		{
			if (Data.DropObjectType == DropObjectTypes.None)
			{
				return;
			}

			// Level scaling matches DropObjectPassive: Count 3, AddCount 2 at level 4 gives 3 + 2
			// × 3 = 9 pickups.
			int count = GetResultCount(Entity.Level, Data.DropObjectCount, Data.DropObjectAddCount);
			int value = GetResultValue(Entity.Level, Data.DropObjectValue, Data.DropObjectAddValue);

			// Type에 따른 드랍
			if (Data.DropObjectType == DropObjectTypes.Currency)
			{
				// A currency drop with no currency named spawns nothing.
				if (Data.DropCurrency == CurrencyNames.None)
				{
					return;
				}

				DropObjectEx.SpawnCurrency(count, value, Data.DropCurrency, position);
			}
			else
			{
				DropObjectEx.SpawnNotCurrency(count, value, Data.DropObjectType, position);
			}
		}

		protected int GetResultCount(int level, int count, int addCount)
		{
			if (1 < level)
			{
				return count + (addCount * (level - 1));
			}
			return count;
		}

		protected int GetResultValue(int level, int value, int addValue)
		{
			if (1 < level)
			{
				return value + (addValue * (level - 1));
			}
			return value;
		}
	}
}
