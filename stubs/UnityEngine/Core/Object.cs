// Stand-in for Unity's Object (UnityEngine): base of every engine object. A destroyed object compares equal to null,
// as in Unity. Destroy is carried out at the end of the frame; Instantiate copies a GameObject with its children and
// components (see ObjectCopier).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID = 1;
		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_Destroying;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// A copy with a new instance id (used by Instantiate for objects other than GameObjects and components).
		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextInstanceID++;
			copy.m_Destroyed = false;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		// Destroyed at the end of the frame (after t seconds of game time when t > 0).
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj))
				return;
			EngineLoop.DestroyNow(obj);
		}

		// Keeps the root GameObject of the target when SceneManager loads another scene.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go == null && component != null)
				go = component.gameObject;
			if (go == null)
				return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return ObjectCopier.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCopier.Instantiate(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCopier.Instantiate(original, parent, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		// The first object of that type on an active GameObject of the scene.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object found in EngineLoop.FindObjects(type))
				return found;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(EngineLoop.FindObjects(type)).ToArray();
		}
	}
}
