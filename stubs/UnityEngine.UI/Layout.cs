// Plain stand-in for Unity's CanvasScaler, LayoutGroup and GridLayoutGroup (UnityEngine.UI): they hold
// their settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		private Vector2 m_CellSize = new Vector2(100f, 100f);
		private Vector2 m_Spacing = Vector2.zero;
		private int m_ConstraintCount = 2;

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}

		/// <summary>
		/// Number of columns (or rows) of the grid, at least 1.
		/// </summary>
		public int constraintCount
		{
			get { return m_ConstraintCount; }
			set { m_ConstraintCount = Mathf.Max(1, value); }
		}
	}
}
