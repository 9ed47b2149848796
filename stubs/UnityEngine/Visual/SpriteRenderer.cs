// Plain stand-in for Unity's SpriteRenderer (UnityEngine): holds its sprite, tint colour and flips.
// It starts with the shared "Sprites-Default" material, as a new SpriteRenderer does in Unity.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		private static Material s_DefaultMaterial;

		private Sprite m_Sprite;
		private Color m_Color = Color.white;
		private bool m_FlipX;
		private bool m_FlipY;

		public SpriteRenderer()
		{
			if (s_DefaultMaterial == null)
			{
				s_DefaultMaterial = new Material(Shader.Find("Sprites/Default"));
				s_DefaultMaterial.name = "Sprites-Default";
				s_DefaultMaterial.renderQueue = 3000;
			}
			sharedMaterial = s_DefaultMaterial;
		}

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public bool flipX
		{
			get { return m_FlipX; }
			set { m_FlipX = value; }
		}

		public bool flipY
		{
			get { return m_FlipY; }
			set { m_FlipY = value; }
		}
	}
}
