// Stand-in for Unity's Rect (UnityEngine): an axis-aligned 2D rectangle given by position (x, y) and
// size (width, height), with Unity's edges and Overlaps.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		[SerializeField]
		private float m_XMin;
		[SerializeField]
		private float m_YMin;
		[SerializeField]
		private float m_Width;
		[SerializeField]
		private float m_Height;

		public Rect(Vector2 position, Vector2 size)
		{
			m_XMin = position.x;
			m_YMin = position.y;
			m_Width = size.x;
			m_Height = size.y;
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public float xMin
		{
			// With a negative size these edges are sorted, unlike Unity, where xMin is x and xMax
			// is x + width: x 5, width -2 gives xMin 3 here but 5 in Unity; yMin, xMax and yMax
			// likewise.
			get { return Math.Min(m_XMin, m_XMin + m_Width); }
			set { float oldXMax = xMax; m_XMin = value; m_Width = oldXMax - m_XMin; }
		}

		public float yMin
		{
			get { return Math.Min(m_YMin, m_YMin + m_Height); }
			set { float oldYMax = yMax; m_YMin = value; m_Height = oldYMax - m_YMin; }
		}

		public float xMax
		{
			get { return Math.Max(m_XMin, m_XMin + m_Width); }
			set { m_Width = value - m_XMin; }
		}

		public float yMax
		{
			get { return Math.Max(m_YMin, m_YMin + m_Height); }
			set { m_Height = value - m_YMin; }
		}

		public bool Overlaps(Rect other)
		{
			return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
		}

		public override bool Equals(object other)
		{
			return other is Rect && Equals((Rect)other);
		}

		public bool Equals(Rect other)
		{
			return m_XMin == other.m_XMin && m_YMin == other.m_YMin && m_Width == other.m_Width && m_Height == other.m_Height;
		}

		public override int GetHashCode()
		{
			return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
