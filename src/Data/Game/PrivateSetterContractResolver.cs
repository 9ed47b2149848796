using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ObmeRix.Data.Game
{
	/// <summary>
	/// Lets reading fill properties whose setter is not public (private or protected set), so
	/// saved values come back into properties that only the class itself may change.
	/// </summary>
	public class PrivateSetterContractResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);

			if (!property.Writable)
			{
				PropertyInfo propertyInfo = member as PropertyInfo;
				if (propertyInfo != null && propertyInfo.GetSetMethod(true) != null)
				{
					property.Writable = true;
				}
			}

			return property;
		}
	}
}
