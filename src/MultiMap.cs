using System.Collections.Generic;

namespace ObmeRix
{
	/// <summary>
	/// A dictionary holding a list of values per key. Add appends to the key's list, creating it
	/// on first use; the indexer throws KeyNotFoundException for a key never added.
	/// </summary>
	public class MultiMap<TKey, TValue>
	{
		private readonly Dictionary<TKey, List<TValue>> m_map = new Dictionary<TKey, List<TValue>>();

		public List<TValue> this[TKey key]
		{
			get { return m_map[key]; }
		}

		public bool ContainsKey(TKey key)
		{
			return m_map.ContainsKey(key);
		}

		public void Add(TKey key, TValue value)
		{
			List<TValue> values;
			if (!m_map.TryGetValue(key, out values))
			{
				values = new List<TValue>();
				m_map.Add(key, values);
			}

			values.Add(value);
		}

		/// <summary>
		/// Drops the key with its whole list.
		/// </summary>
		public bool Remove(TKey key)
		{
			return m_map.Remove(key);
		}

		public void Clear()
		{
			m_map.Clear();
		}
	}
}
