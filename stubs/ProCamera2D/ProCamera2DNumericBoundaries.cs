// Small working replacement for ProCamera2D's numeric boundaries (Com.LuisPedroFonseca.ProCamera2D), written from the
// game's calls: while this component is enabled, the ProCamera2D on the same GameObject keeps the edges of its view
// inside each boundary whose Use flag is set (centred between two opposite boundaries closer than the view).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DNumericBoundaries : MonoBehaviour
	{
		public bool UseTopBoundary;
		public float TopBoundary;
		public bool UseBottomBoundary;
		public float BottomBoundary;
		public bool UseLeftBoundary;
		public float LeftBoundary;
		public bool UseRightBoundary;
		public float RightBoundary;

		/// <summary>Camera position moved so a view of halfSize around it stays inside the boundaries in use.</summary>
		internal Vector3 Clamp(Vector3 position, Vector2 halfSize)
		{
			position.x = ClampAxis(position.x, halfSize.x, UseLeftBoundary, LeftBoundary, UseRightBoundary, RightBoundary);
			position.y = ClampAxis(position.y, halfSize.y, UseBottomBoundary, BottomBoundary, UseTopBoundary, TopBoundary);
			return position;
		}

		private static float ClampAxis(float value, float half, bool useMin, float min, bool useMax, float max)
		{
			if (useMin && useMax && max - min < half * 2f)
			{
				return (min + max) * 0.5f;
			}
			if (useMin && value - half < min)
			{
				value = min + half;
			}
			if (useMax && value + half > max)
			{
				value = max - half;
			}
			return value;
		}
	}
}
