// Plain stand-in for Unity's LineRenderer (UnityEngine): holds its list of points. A new line has the
// two points (0,0,0) and (0,0,1), as in Unity.
using System;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

		/// <summary>
		/// Changing the count keeps the first points; new points are (0,0,0).
		/// </summary>
		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		/// <summary>
		/// Sets the first positionCount points from the array (fewer if the array is shorter).
		/// </summary>
		public void SetPositions(Vector3[] positions)
		{
			int count = Math.Min(positions.Length, m_Positions.Length);
			Array.Copy(positions, m_Positions, count);
		}
	}
}
