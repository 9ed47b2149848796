// Stand-in for Unity's message dispatch (UnityEngine, internal): finds the message methods (Awake, Start, Update, ...)
// of a component type by reflection (any access level, inherited too) and caches them per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Messages
	{
		const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Messages> s_ByType = new Dictionary<Type, Messages>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Named = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		public MethodInfo Awake;
		public MethodInfo OnEnable;
		public MethodInfo Start;
		public MethodInfo Update;
		public MethodInfo FixedUpdate;
		public MethodInfo LateUpdate;
		public MethodInfo OnGUI;
		public MethodInfo OnDisable;
		public MethodInfo OnDestroy;
		public MethodInfo OnApplicationQuit;

		public bool HasFrameMessages
		{
			get { return Start != null || Update != null || FixedUpdate != null || LateUpdate != null || OnGUI != null; }
		}

		public static Messages For(Type type)
		{
			Messages m;
			if (!s_ByType.TryGetValue(type, out m))
			{
				m = new Messages();
				m.Awake = Find(type, "Awake");
				m.OnEnable = Find(type, "OnEnable");
				m.Start = Find(type, "Start");
				m.Update = Find(type, "Update");
				m.FixedUpdate = Find(type, "FixedUpdate");
				m.LateUpdate = Find(type, "LateUpdate");
				m.OnGUI = Find(type, "OnGUI");
				m.OnDisable = Find(type, "OnDisable");
				m.OnDestroy = Find(type, "OnDestroy");
				m.OnApplicationQuit = Find(type, "OnApplicationQuit");
				s_ByType[type] = m;
			}
			return m;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(object);
		}

		// The most derived parameterless instance method of that name.
		static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(k_Flags))
				{
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition)
						return mi;
				}
			}
			return null;
		}

		// Every method of that name taking no or one parameter, most derived first (for SendMessage).
		public static MethodInfo[] FindNamed(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Named.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Named[type] = byName;
			}
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(k_Flags))
					{
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
							list.Add(mi);
					}
				}
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		// Calls a message; an exception is logged (as Unity does) and does not stop the caller.
		// A message returning IEnumerator runs as a coroutine of the MonoBehaviour (as Unity's Start may).
		public static object Call(Object target, MethodInfo method, object[] args)
		{
			if (method == null)
				return null;
			try
			{
				object result = method.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour behaviour = target as MonoBehaviour;
				if (routine != null && behaviour != null)
					behaviour.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
