// Plain stand-in for Unity's Renderer (UnityEngine): holds enabled, sorting layer/order, materials and
// shadow settings. Reading .material gives the renderer its own copy of the shared material, as in
// Unity; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private int m_SortingLayerID;
		private int m_SortingOrder;
		private Material m_SharedMaterial;
		private ShadowCastingMode m_ShadowCastingMode = ShadowCastingMode.On;
		private bool m_ReceiveShadows = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// An unknown name selects the Default layer.
		/// </summary>
		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(m_SortingLayerID); }
			set { m_SortingLayerID = SortingLayer.NameToID(value); }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		/// <summary>
		/// The renderer's own material: on first use (or when the shared material is not one made
		/// by this renderer) a copy of the shared material is made and becomes the shared one.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_SharedMaterial == null || m_SharedMaterial.m_InstanceOwner != this)
				{
					Material copy = m_SharedMaterial != null
						? new Material(m_SharedMaterial)
						: new Material(Shader.Find("Sprites/Default"));
					copy.name = copy.name + " (Instance)";
					copy.m_InstanceOwner = this;
					m_SharedMaterial = copy;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; }
		}

		public ShadowCastingMode shadowCastingMode
		{
			get { return m_ShadowCastingMode; }
			set { m_ShadowCastingMode = value; }
		}

		public bool receiveShadows
		{
			get { return m_ReceiveShadows; }
			set { m_ReceiveShadows = value; }
		}
	}
}
