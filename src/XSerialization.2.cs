/*
 * Lets Unity serialize a dictionary by copying it into two parallel serialized lists before saving
 * and rebuilding a new dictionary from them after loading. ToDictionary returns the field itself,
 * so callers share it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{

	/// <summary>
	/// Dictionary Serialization
	/// </summary>
	[System.Serializable]
	public class XSerialization<TKey, TValue> : ISerializationCallbackReceiver
	{
		[SerializeField]
		private List<TKey> keys;

		[SerializeField]
		private List<TValue> values;

		private Dictionary<TKey, TValue> dictionary;

		public Dictionary<TKey, TValue> ToDictionary()
		{
			return dictionary;
		}

		public XSerialization(Dictionary<TKey, TValue> dictionary)
		{
			this.dictionary = dictionary;
		}

		public void OnBeforeSerialize()
		{
			keys = new List<TKey>(dictionary.Keys);
			values = new List<TValue>(dictionary.Values);
		}

		public void OnAfterDeserialize()
		{
			// Entries pair by position up to the shorter list; a repeated key makes Add throw.
			var count = Mathf.Min(keys.Count, values.Count);
			dictionary = new Dictionary<TKey, TValue>(count);
			for (var i = 0; i < count; ++i)
			{
				dictionary.Add(keys[i], values[i]);
			}
		}
	}
}
