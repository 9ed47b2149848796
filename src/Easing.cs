namespace ObmeRix
{
	/// <summary>
	/// Easing curves between a start and an end value. t runs from 0 (start) to 1 (end); a t
	/// outside that range extends the curve instead of clamping.
	/// </summary>
	public static class Easing
	{
		/// <summary>
		/// Stored by name or number in data (ProjectileData.EasingX/EasingY); append new curves
		/// at the end.
		/// </summary>
		public enum Type
		{
			Linear = 0,
			InQuad = 1,
			OutQuad = 2,
			InOutQuad = 3,
			InCubic = 4,
			OutCubic = 5,
			InOutCubic = 6,
		}

		public static float EasingByType(Type type, float start, float end, float t)
		{
			return start + (end - start) * Evaluate(type, t);
		}

		private static float Evaluate(Type type, float t)
		{
			switch (type)
			{
				case Type.InQuad:
					return t * t;

				case Type.OutQuad:
					return t * (2f - t);

				case Type.InOutQuad:
					return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;

				case Type.InCubic:
					return t * t * t;

				case Type.OutCubic:
				{
					float u = t - 1f;
					return u * u * u + 1f;
				}

				case Type.InOutCubic:
				{
					if (t < 0.5f)
					{
						return 4f * t * t * t;
					}

					float u = 2f * t - 2f;
					return 0.5f * u * u * u + 1f;
				}
			}

			return t;
		}
	}
}
