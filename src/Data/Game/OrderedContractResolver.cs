using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ObmeRix.Data.Game
{
	/// <summary>
	/// Writes the members of every object ordered by name (ordinal), so a saved file keeps the
	/// same layout whatever order the members are declared in.
	/// </summary>
	public class OrderedContractResolver : DefaultContractResolver
	{
		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			List<JsonProperty> properties = new List<JsonProperty>(base.CreateProperties(type, memberSerialization));
			properties.Sort((a, b) => string.CompareOrdinal(a.PropertyName, b.PropertyName));
			return properties;
		}
	}
}
