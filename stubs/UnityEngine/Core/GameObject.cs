// Stand-in for Unity's GameObject (UnityEngine): a named object in the scene holding a Transform and other components.
// AddComponent runs Awake (and OnEnable when active), SetActive sends OnEnable/OnDisable down the hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// Part of an asset (a prefab registered with Resources): not in the scene, receives no messages.
		internal bool m_IsAsset;
		// Being built by Instantiate: receives no messages until the copy is complete.
		internal bool m_Constructing;
		internal bool m_DontDestroyOnLoad;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.RegisterGameObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components == null)
				return;
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Constructing || m_Destroyed || !m_ActiveSelf)
					return false;
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			if (wasActive != activeInHierarchy)
				EngineLoop.HierarchyActiveChanged(this);
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + componentType + " to " + name);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (!componentType.IsInstanceOfType(m_Transform))
					ReplaceTransform(componentType);
				return m_Transform;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				AddRequired(require.m_Type0);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			if (!ObjectCopier.IsEngineType(componentType))
				ObjectCopier.FillSerializedDefaults(component, 0);
			AttachComponent(component);
			if (activeInHierarchy)
				EngineLoop.AwakeAndEnable(component);
			return component;
		}

		void AddRequired(Type type)
		{
			if (type != null && !type.IsAbstract && GetComponent(type) == null)
				AddComponent(type);
		}

		// Adds a created component without sending it messages.
		internal void AttachComponent(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			if (!m_IsAsset)
				EngineLoop.RegisterComponent(component);
		}

		// Swaps the Transform for another kind (RectTransform), keeping its place, children and local values.
		internal void ReplaceTransform(Type transformType)
		{
			Transform old = m_Transform;
			Transform replacement = (Transform)Activator.CreateInstance(transformType, true);
			replacement.m_GameObject = this;
			replacement.m_LocalPosition = old.m_LocalPosition;
			replacement.m_LocalRotation = old.m_LocalRotation;
			replacement.m_LocalScale = old.m_LocalScale;
			replacement.m_Parent = old.m_Parent;
			replacement.m_Children = old.m_Children;
			foreach (Transform child in replacement.m_Children)
				child.m_Parent = replacement;
			if (old.m_Parent != null)
			{
				int index = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[index] = replacement;
			}
			m_Components[m_Components.IndexOf(old)] = replacement;
			m_Transform = replacement;
			old.m_Children = new List<Transform>();
			old.m_Parent = null;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> results = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
					results.Add((T)(object)c);
			}
			return results.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		// Depth first: this object, then each child's subtree. Inactive objects count only with includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy)
					continue;
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> results = new List<T>();
			CollectInChildren(includeInactive, true, results);
			return results.ToArray();
		}

		// The object it is called on is searched whatever its state (a dialog that hides itself as it wakes still
		// finds its parts); below it, an object that is inactive itself counts, with its children, only with
		// includeInactive.
		void CollectInChildren<T>(bool includeInactive, bool root, List<T> results)
		{
			if (!includeInactive && !root && !m_ActiveSelf)
				return;
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
					results.Add((T)(object)c);
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.CollectInChildren(includeInactive, false, results);
		}

		// Calls the method of that name on every MonoBehaviour of this object (disabled ones too, as Unity does).
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
					continue;
				foreach (MethodInfo method in Messages.FindNamed(c.GetType(), methodName))
				{
					ParameterInfo[] parameters = method.GetParameters();
					object[] args;
					if (parameters.Length == 0)
						args = null;
					else if (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))
						args = new object[] { value };
					else
						continue;
					received = true;
					Messages.Call(c, method, args);
					break;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
