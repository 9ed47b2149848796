// Plain stand-in for Unity's CanvasScaler, LayoutGroup and GridLayoutGroup (UnityEngine.UI): the grid
// holds its constraint count; no layout is computed. A layout group requires a RectTransform, as in Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		private int m_ConstraintCount = 2;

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
