// Stand-in for Unity's CircleCollider2D (UnityEngine): a circle of the given radius (default 0.5) around
// the transform's position plus offset, scaled by the larger of |lossyScale.x| and |lossyScale.y|.
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		private float m_Radius = 0.5f;

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override void GetWorldShape(out Vector2 center, out Vector2 halfSize, out float radius)
		{
			center = WorldCenter();
			Vector2 scale = WorldScaleAbs();
			radius = m_Radius * Mathf.Max(scale.x, scale.y);
			halfSize = new Vector2(radius, radius);
		}
	}
}
