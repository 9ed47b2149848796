// Plain stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): the base of UI elements,
// holding colour and material on a RectTransform. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultGraphicMaterial;

		private Color m_Color = Color.white;
		private Material m_Material;

		/// <summary>
		/// The material shared by every graphic that has none of its own.
		/// </summary>
		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultGraphicMaterial == null)
				{
					s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
					s_DefaultGraphicMaterial.name = "Default UI Material";
				}
				return s_DefaultGraphicMaterial;
			}
		}

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>
		/// The graphic's own material, or the shared default one when none was set.
		/// </summary>
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>
		/// In Unity this tints the canvas renderer over time and leaves Graphic.color unchanged; the
		/// stand-in has no canvas renderer to tint, so there is nothing to change.
		/// </summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
