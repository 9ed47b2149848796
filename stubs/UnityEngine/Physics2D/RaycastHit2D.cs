// Stand-in for Unity's RaycastHit2D (UnityEngine): one result of a Physics2D ray or shape cast.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		private Vector2 m_Point;
		private float m_Distance;
		private Collider2D m_Collider;

		internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Distance = distance;
		}

		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

		/// <summary>The hit body's transform, else the hit collider's, as in Unity.</summary>
		public Transform transform
		{
			get
			{
				Rigidbody2D body = rigidbody;
				if (body != null)
				{
					return body.transform;
				}
				return m_Collider != null ? m_Collider.transform : null;
			}
		}
	}
}
