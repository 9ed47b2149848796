// Stand-in for Unity's JsonUtility and ISerializationCallbackReceiver (UnityEngine), on Newtonsoft.Json: fields only
// (public ones and [SerializeField] non-public ones, inherited too, not [NonSerialized]; no dictionaries, sets,
// delegates or interfaces, as in Unity), enums written as numbers and read from numbers or names, nested classes,
// arrays and lists (replaced, not appended to). References to engine objects are not written (null inside lists);
// read, a reference is the Resources path of the asset (as the asset files under Resources give them), loaded with
// Resources.Load. OnBeforeSerialize/OnAfterDeserialize are called.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public static class JsonUtility
	{
		sealed class EngineObjectConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.String)
					return Resources.Load((string)reader.Value, objectType);
				reader.Skip();
				return null;
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				writer.WriteNull();
			}
		}

		sealed class FieldContractResolver : DefaultContractResolver
		{
			static readonly EngineObjectConverter s_ObjectConverter = new EngineObjectConverter();

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<Type> chain = new List<Type>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
					&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
					chain.Insert(0, t);
				// Base class fields first; a derived field hides a base one of the same name.
				List<MemberInfo> members = new List<MemberInfo>();
				foreach (Type t in chain)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializedType(f.FieldType))
							continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
							continue;
						members.RemoveAll(m => m.Name == f.Name);
						members.Add(f);
					}
				}
				return members;
			}

			// What Unity's serializer writes: no delegates, interfaces, abstract types, dictionaries or sets;
			// of the generic collections only List<T>.
			static bool IsSerializedType(Type type)
			{
				if (type.IsArray)
					return type.GetArrayRank() == 1 && IsSerializedType(type.GetElementType());
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					return IsSerializedType(type.GetGenericArguments()[0]);
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
					return true;
				if (type == typeof(object) || type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type))
					return false;
				string ns = type.Namespace;
				return ns == null || !(ns == "System" || ns.StartsWith("System."));
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				Type type = property.PropertyType;
				if (typeof(Object).IsAssignableFrom(type))
				{
					property.Converter = s_ObjectConverter;
					property.ShouldSerialize = delegate { return false; };
				}
				else
				{
					Type element = type.IsArray ? type.GetElementType()
						: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
					if (element != null && typeof(Object).IsAssignableFrom(element))
						property.ItemConverter = s_ObjectConverter;
				}
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
				{
					contract.OnSerializingCallbacks.Add(delegate(object o, StreamingContext context) { ((ISerializationCallbackReceiver)o).OnBeforeSerialize(); });
					contract.OnDeserializedCallbacks.Add(delegate(object o, StreamingContext context) { ((ISerializationCallbackReceiver)o).OnAfterDeserialize(); });
				}
				// Like Unity: without a parameterless constructor the object is made without running one.
				if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
				{
					contract.DefaultCreator = delegate { return RuntimeHelpers.GetUninitializedObject(objectType); };
					contract.DefaultCreatorNonPublic = false;
				}
				return contract;
			}
		}

		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			return JsonConvert.DeserializeObject(json, type, s_Settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
				return;
			JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
		}
	}
}
