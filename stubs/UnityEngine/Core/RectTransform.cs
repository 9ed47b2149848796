// Stand-in for Unity's RectTransform (UnityEngine): the Transform of UI objects. anchoredPosition is kept as the local
// x/y position; sizeDelta is a plain value.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}
	}
}
