// Stand-in for Unity's ScriptableObject (UnityEngine): a data asset; CreateInstance runs its Awake and OnEnable.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateRaw(type);
			SendCreated(so);
			return so;
		}

		internal static ScriptableObject CreateRaw(Type type)
		{
			// Abstract types throw here; Unity logs an error and returns null.
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}

		internal static void SendCreated(ScriptableObject so)
		{
			Messages messages = Messages.For(so.GetType());
			Messages.Call(so, messages.Awake, null);
			Messages.Call(so, messages.OnEnable, null);
		}
	}
}
