// Stand-in for Unity's BoxCollider2D (UnityEngine): an axis-aligned box of the given size (default 1 x 1),
// centred on the transform's position plus offset, scaled by |lossyScale|.
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		private Vector2 m_Size = Vector2.one;

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override void GetWorldShape(out Vector2 center, out Vector2 halfSize, out float radius)
		{
			center = WorldCenter();
			Vector2 scale = WorldScaleAbs();
			halfSize = new Vector2(m_Size.x * scale.x * 0.5f, m_Size.y * scale.y * 0.5f);
			radius = -1f;
		}
	}
}
