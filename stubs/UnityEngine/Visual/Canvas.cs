// Plain stand-in for Unity's Canvas and CanvasGroup (UnityEngine): the canvas holds its render mode,
// camera and sorting; the group holds alpha, interactable and blocksRaycasts. Nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		private Camera m_WorldCamera;
		private bool m_OverrideSorting;
		private int m_SortingOrder;
		private int m_SortingLayerID;

		public RenderMode renderMode
		{
			get { return m_RenderMode; }
			set { m_RenderMode = value; }
		}

		public Camera worldCamera
		{
			get { return m_WorldCamera; }
			set { m_WorldCamera = value; }
		}

		public bool overrideSorting
		{
			get { return m_OverrideSorting; }
			set { m_OverrideSorting = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public int sortingLayerID
		{
			get { return m_SortingLayerID; }
			set { m_SortingLayerID = SortingLayer.IsValid(value) ? value : 0; }
		}

		/// <summary>
		/// An unknown name selects the Default layer.
		/// </summary>
		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(m_SortingLayerID); }
			set { m_SortingLayerID = SortingLayer.NameToID(value); }
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;
		private bool m_Interactable = true;
		private bool m_BlocksRaycasts = true;

		/// <summary>
		/// Opacity of the group, kept within 0..1.
		/// </summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}
}
