// Plain stand-in for Unity's Image (UnityEngine.UI): holds its sprite and fill amount; SetNativeSize
// sizes the RectTransform to the sprite.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		private Sprite m_Sprite;
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		/// <summary>
		/// Filled part of the image, kept within 0..1.
		/// </summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Sets the RectTransform's size to the sprite's pixel size (scaled by 100 / the sprite's
		/// pixels per unit, the canvas reference). Without a sprite nothing changes.
		/// </summary>
		public virtual void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null)
			{
				return;
			}
			float scale = m_Sprite.pixelsPerUnit > 0f ? 100f / m_Sprite.pixelsPerUnit : 1f;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width * scale, m_Sprite.rect.height * scale);
		}
	}
}
