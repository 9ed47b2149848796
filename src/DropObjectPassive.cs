/*
 * Plain data for a passive-driven drop: its type, currency or passive, and count and value that
 * grow with level.
 */
namespace ObmeRix
{
	public class DropObjectPassive
	{
		public DropObjectTypes Type;
		public CurrencyNames Currency;
		public PassiveNames Passive;
		public int Count;
		public int AddCount;
		public int Value;
		public int AddValue;

		public int GetResultCount(int level)
		{
			// Levels 1 and below give the base count; higher levels add AddCount per level above
			// 1. Example: Count 2, AddCount 1, level 3 gives 4.
			if (1 < level)
			{
				return Count + (AddCount * (level - 1));
			}
			return Count;
		}

		public int GetResultValue(int level)
		{
			if (1 < level)
			{
				return Value + (AddValue * (level - 1));
			}
			return Value;
		}
	}
}
