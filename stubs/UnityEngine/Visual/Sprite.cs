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

		public Texture2D texture
		{
			get { return m_Texture; }
		}

		/// <summary>
		/// Location of the sprite on its texture, in pixels.
		/// </summary>
		public Rect rect
		{
			get { return m_Rect; }
		}

		/// <summary>
		/// Pivot in pixels from the bottom left of the rect.
		/// </summary>
		public Vector2 pivot
		{
			get { return m_Pivot; }
		}

		public float pixelsPerUnit
		{
			get { return m_PixelsPerUnit; }
		}

		/// <param name="pivot">Pivot relative to the rect, (0.5, 0.5) being its centre.</param>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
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
