// Stand-in for Unity's Vector2Int (UnityEngine): a 2D vector of ints.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		public int x;
		public int y;

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public override bool Equals(object other)
		{
			return other is Vector2Int && Equals((Vector2Int)other);
		}

		public bool Equals(Vector2Int other)
		{
			return x == other.x && y == other.y;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", x, y);
		}
	}
}
