// Stand-in for Unity's Collider2D (UnityEngine): base of the 2D colliders. Enabled colliders of active
// GameObjects register with Physics2D (OnEnable/OnDisable) for queries and trigger messages. Shapes are
// axis-aligned: rotation is ignored, scale applies as |lossyScale|.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		private Vector2 m_Offset;
		private bool m_IsTrigger;

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Vector2 offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		public Rigidbody2D attachedRigidbody
		{
			get { return gameObject != null ? GetComponentInParent<Rigidbody2D>() : null; }
		}

		/// <summary>
		/// World axis-aligned bounds (z size 0, z centre = the transform's z); empty while the collider is
		/// disabled or its GameObject inactive, as in Unity.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				if (!isActiveAndEnabled)
				{
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				Vector2 center;
				Vector2 halfSize;
				float radius;
				GetWorldShape(out center, out halfSize, out radius);
				float z = transform != null ? transform.position.z : 0f;
				return new Bounds(new Vector3(center.x, center.y, z), new Vector3(halfSize.x * 2f, halfSize.y * 2f, 0f));
			}
		}

		/// <summary>Whether this collider and the other, both live, overlap now.</summary>
		public bool IsTouching(Collider2D collider)
		{
			return Physics2D.Touching(this, collider);
		}

		/// <summary>
		/// World centre and half size of the shape; radius is the world radius for a circle and -1 for a box.
		/// </summary>
		internal virtual void GetWorldShape(out Vector2 center, out Vector2 halfSize, out float radius)
		{
			center = WorldCenter();
			halfSize = Vector2.zero;
			radius = -1f;
		}

		internal Vector2 WorldCenter()
		{
			Transform t = transform;
			if (t == null)
			{
				return m_Offset;
			}
			Vector3 position = t.position;
			Vector3 scale = t.lossyScale;
			return new Vector2(position.x + m_Offset.x * scale.x, position.y + m_Offset.y * scale.y);
		}

		internal Vector2 WorldScaleAbs()
		{
			Transform t = transform;
			if (t == null)
			{
				return Vector2.one;
			}
			Vector3 scale = t.lossyScale;
			return new Vector2(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
		}

		private void OnEnable()
		{
			Physics2D.RegisterCollider(this);
		}

		private void OnDisable()
		{
			Physics2D.UnregisterCollider(this);
		}
	}
}
