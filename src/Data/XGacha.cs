using System;
using UnityEngine;

namespace ObmeRix.Data
{
	/// <summary>
	/// A weighted draw: Pick returns the index of one entry of Probabilities, each entry being as
	/// likely as its weight is of the total. The weights need not add up to 1; for example 1, 1, 2
	/// gives index 2 half of the time.
	/// </summary>
	[Serializable]
	public class XGacha
	{
		public float[] Probabilities = new float[0];

		/// <summary>
		/// Running sums of the weights, built by Refresh. Not saved.
		/// </summary>
		[NonSerialized]
		private float[] m_cumulative;

		public void Set(float[] probabilities)
		{
			Probabilities = probabilities;
			Refresh();
		}

		/// <summary>
		/// Rebuilds the running sums from Probabilities; call it after changing the weights.
		/// Negative weights count as 0.
		/// </summary>
		public void Refresh()
		{
			int count = (Probabilities != null) ? Probabilities.Length : 0;
			m_cumulative = new float[count];

			float sum = 0.0f;
			for (int i = 0; i < count; i++)
			{
				sum += Mathf.Max(0.0f, Probabilities[i]);
				m_cumulative[i] = sum;
			}
		}

		/// <summary>
		/// Draws an index with Random.value. Returns -1 when there is no entry with a positive
		/// weight.
		/// </summary>
		public int Pick()
		{
			if (m_cumulative == null || Probabilities == null || m_cumulative.Length != Probabilities.Length)
			{
				Refresh();
			}

			int count = m_cumulative.Length;
			if (count == 0 || m_cumulative[count - 1] <= 0.0f)
			{
				return -1;
			}

			float total = m_cumulative[count - 1];
			float roll = UnityEngine.Random.value * total;
			for (int i = 0; i < count; i++)
			{
				if (roll < m_cumulative[i])
				{
					return i;
				}
			}

			// A roll equal to the total falls on the last entry with a positive weight.
			for (int i = count - 1; i >= 0; i--)
			{
				if (Probabilities[i] > 0.0f)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A copy with its own Probabilities array, so refreshing and picking on it leave this one
		/// as it is.
		/// </summary>
		public XGacha Clone()
		{
			XGacha clone = new XGacha();
			clone.Probabilities = (Probabilities != null) ? (float[])Probabilities.Clone() : new float[0];
			clone.Refresh();
			return clone;
		}
	}
}
