// Stand-in for Unity's Transform (UnityEngine): position, rotation and scale of a GameObject, its parent and children.
// World values go through the parent chain (each level: scale, then rotate, then move).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		// Product of the scales along the parent chain (exact while the chain has no rotation, as in Unity).
		public Vector3 lossyScale
		{
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		// worldPositionStays keeps the world position, rotation and scale; otherwise the local values are kept.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			for (Transform t = parent; t != null; t = t.m_Parent)
			{
				if (t == this)
				{
					Debug.LogError("SetParent: a transform cannot be its own ancestor (" + name + ")");
					return;
				}
			}
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			SetParentRaw(parent);
			// Under a prefab it becomes part of the prefab.
			if (parent != null && parent.m_GameObject.m_IsAsset && !m_GameObject.m_IsAsset)
				EngineLoop.MakeAsset(m_GameObject);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				m_LocalScale = parent != null ? Divide(worldScale, parent.lossyScale) : worldScale;
			}
			if (wasActive != m_GameObject.activeInHierarchy)
				EngineLoop.HierarchyActiveChanged(m_GameObject);
		}

		// Relinks without keeping world values and without messages.
		internal void SetParentRaw(Transform parent)
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
			return m_Parent != null ? m_Parent.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
			return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Moves along the transform's own axes (Space.Self), as Unity's default.
		public void Translate(Vector3 translation)
		{
			position = position + TransformDirection(translation);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
		}

		// A direct child by name, or a path of names separated by '/'.
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
