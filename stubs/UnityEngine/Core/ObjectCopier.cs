// Stand-in for Unity's Instantiate copying (UnityEngine, internal): copies a GameObject with its children and
// components the way Unity's serializer does: public and [SerializeField] fields (inherited and private ones too) of
// the game's components, every field of the engine's own components; arrays, lists and [Serializable] classes are
// copied, references to the original's GameObjects/components are pointed at the copy's parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCopier
	{
		const BindingFlags k_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int k_MaxDepth = 10;

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return RuntimeHelpers.GetHashCode(o);
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (source == null && sourceComponent != null)
				source = sourceComponent.gameObject;

			if (source == null)
			{
				// A ScriptableObject is copied field by field and gets Awake/OnEnable; other assets are copied as they are.
				ScriptableObject asset = original as ScriptableObject;
				if (asset == null)
				{
					Object copy = original.CloneShallow();
					copy.name = original.name + "(Clone)";
					return copy;
				}
				ScriptableObject so = ScriptableObject.CreateRaw(original.GetType());
				CopyFields(original, so, new Dictionary<Object, Object>(new ReferenceComparer()), 0);
				so.name = original.name + "(Clone)";
				ScriptableObject.SendCreated(so);
				return so;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ReferenceComparer());
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(source, map, pairs);
			// No messages until the copy is complete and placed.
			root.m_Constructing = true;
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields(pair.Key, pair.Value, map, 0);
			root.name = source.name + "(Clone)";

			Transform t = root.m_Transform;
			Transform st = source.m_Transform;
			if (hasPose)
			{
				t.SetParentRaw(parent);
				t.position = position;
				t.rotation = rotation;
			}
			else
			{
				Vector3 worldPosition = st.position;
				Quaternion worldRotation = st.rotation;
				Vector3 worldScale = st.lossyScale;
				t.SetParentRaw(parent);
				t.position = worldPosition;
				t.rotation = worldRotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				t.m_LocalScale = new Vector3(worldScale.x * Inverse(parentScale.x), worldScale.y * Inverse(parentScale.y), worldScale.z * Inverse(parentScale.z));
			}

			root.m_Constructing = false;
			if (root.activeInHierarchy)
				EngineLoop.HierarchyActiveChanged(root);

			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		static float Inverse(float v)
		{
			return v != 0f ? 1f / v : 0f;
		}

		// Makes the GameObjects, transforms and (empty) components of the copy, with no messages.
		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			go.hideFlags = source.hideFlags;
			map[source] = go;

			Transform st = source.m_Transform;
			if (st.GetType() != go.m_Transform.GetType())
				go.ReplaceTransform(st.GetType());
			Transform t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			RectTransform srt = st as RectTransform;
			if (srt != null)
				((RectTransform)t).m_SizeDelta = srt.m_SizeDelta;
			map[st] = t;

			foreach (Component c in source.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(copy);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}

			foreach (Transform child in st.m_Children.ToArray())
			{
				GameObject childCopy = CopyTree(child.m_GameObject, map, pairs);
				childCopy.m_Transform.SetParentRaw(t);
			}
			return go;
		}

		// Types whose own fields belong to the stand-in and are never copied.
		static bool IsCoreBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform)
				|| t == typeof(RectTransform) || t == typeof(GameObject);
		}

		// Unity's own types: all their fields are copied (native components keep all their state).
		internal static bool IsEngineType(Type t)
		{
			string ns = t.Namespace;
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro");
		}

		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_CopiedFields.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(k_Fields))
				{
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_CopiedFields[type] = fields;
			return fields;
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in CopiedFields(source.GetType()))
			{
				object value;
				if (TryCopyValue(f.GetValue(source), map, depth, out value))
					f.SetValue(target, value);
			}
		}

		// A new component gets what Unity's serializer gives a fresh one: its serialized fields that are still null become
		// an empty string, an empty array or list, or a new instance of a [Serializable] class (filled the same way).
		internal static void FillSerializedDefaults(object target, int depth)
		{
			foreach (FieldInfo f in CopiedFields(target.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t))
					continue;
				object value = null;
				if (t == typeof(string))
					value = "";
				else if (t.IsArray && t.GetArrayRank() == 1 && IsCopiedElementType(t.GetElementType()))
					value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsCopiedElementType(t.GetGenericArguments()[0]))
					value = Activator.CreateInstance(t);
				else if (depth < 7 && !t.IsValueType && IsSerializableClass(t) && t.GetConstructor(k_Fields, null, Type.EmptyTypes, null) != null)
				{
					value = Activator.CreateInstance(t, true);
					FillSerializedDefaults(value, depth + 1);
				}
				if (value != null)
					f.SetValue(target, value);
			}
		}

		static bool IsSerializableClass(Type t)
		{
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
				return false;
			string ns = t.Namespace;
			if (ns != null && (ns == "System" || ns.StartsWith("System.")))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t);
		}

		static bool IsCopiedElementType(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);
		}

		// false: the value is not something Unity serializes; the copy keeps its own (constructed) value.
		static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			// A null field stays null in the copy; Unity's serializer would give the copy an empty
			// string, an empty array or list, or a new instance of a [Serializable] class instead.
			if (value == null)
				return true;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string)
				return true;
			if (depth >= k_MaxDepth)
				return false;
			if (type.IsArray)
			{
				Array array = (Array)value;
				Type elementType = type.GetElementType();
				if (array.Rank != 1 || !IsCopiedElementType(elementType))
					return false;
				Array copy = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					if (TryCopyValue(array.GetValue(i), map, depth + 1, out element))
						copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (!IsCopiedElementType(type.GetGenericArguments()[0]))
					return false;
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					object element;
					if (!TryCopyValue(item, map, depth + 1, out element))
						element = null;
					copy.Add(element);
				}
				result = copy;
				return true;
			}
			// The copy takes the value's runtime type, so a derived instance held in a field typed
			// as its base class stays derived; Unity's serializer writes such a field as its
			// declared type, and the copy gets the base class.
			if (IsSerializableClass(type))
			{
				object copy;
				if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					copy = Activator.CreateInstance(type, true);
				else
					copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map, depth + 1);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
