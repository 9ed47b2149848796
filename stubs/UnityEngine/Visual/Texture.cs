// Plain stand-in for Unity's Texture and Texture2D (UnityEngine): an image of a given size; no pixels
// are kept.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width
		{
			get { return m_Width; }
		}

		public virtual int height
		{
			get { return m_Height; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}
}
