// Stand-in for Unity's Random (UnityEngine): a seedable xorshift128 generator. Range(int, int) excludes
// max, Range(float, float) and value include both ends, as in Unity. Seeded from the clock at start;
// InitState(seed) makes the sequence repeatable.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint s_x;
		private static uint s_y;
		private static uint s_z;
		private static uint s_w;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s_x = (uint)seed;
			s_y = s_x * 1812433253u + 1u;
			s_z = s_y * 1812433253u + 1u;
			s_w = s_z * 1812433253u + 1u;
		}

		private static uint NextUInt()
		{
			uint t = s_x ^ (s_x << 11);
			s_x = s_y;
			s_y = s_z;
			s_z = s_w;
			s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
			return s_w;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive > minInclusive)
			{
				return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
			}
			if (maxExclusive < minInclusive)
			{
				return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
			}
			return minInclusive;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
					{
						return p;
					}
				}
			}
		}
	}
}
