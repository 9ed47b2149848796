// Plain stand-in for Unity's Sprite (UnityEngine): its rectangle on the texture and its pixels per unit, as
// Image.SetNativeSize reads them. Nothing here creates sprites, so the sprite fields the game reads stay null.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Rect m_Rect;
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
	}
}
