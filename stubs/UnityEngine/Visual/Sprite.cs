// Plain stand-in for Unity's Sprite (UnityEngine): a rectangle of a texture with a pivot, made with
// Sprite.Create (hosts register sprites through Resources.Register).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit = 100f;

		private Sprite()
		{
		}

		/// <summary>
		/// Location of the sprite on its texture, in pixels.
		/// </summary>
		public Rect rect
		{
			get { return m_Rect; }
		}

		public float pixelsPerUnit
		{
			get { return m_PixelsPerUnit; }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.m_PixelsPerUnit = pixelsPerUnit;
			sprite.name = texture != null ? texture.name : "";
			return sprite;
		}
	}
}
