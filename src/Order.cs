using System;

namespace ObmeRix
{
	/// <summary>
	/// A position in a sequence of steps from min to max (combo attacks, flashes, boss patterns).
	/// Next advances by one and goes back to min after max. Set and SetMax do not clamp.
	/// </summary>
	[Serializable]
	public class Order
	{
		public int current;
		public int min;
		public int max;

		public void First()
		{
			current = min;
		}

		public void Last()
		{
			current = max;
		}

		public void Set(int order)
		{
			current = order;
		}

		public void SetMax(int value)
		{
			max = value;
		}

		public void Next()
		{
			if (current >= max)
			{
				current = min;
			}
			else
			{
				current++;
			}
		}

		public bool CheckMax()
		{
			return current >= max;
		}

		public bool CheckMin()
		{
			return current <= min;
		}
	}
}
