// Plain stand-in for Unity's Camera (UnityEngine): holds its settings and converts world points to
// screen points from its transform, its projection and the Screen size. Nothing is drawn.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private float m_OrthographicSize = 5f;
		private bool m_Orthographic;
		private float m_FieldOfView = 60f;
		private float m_Depth;
		private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		/// <summary>
		/// Half the height of the view in world units, for an orthographic camera.
		/// </summary>
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public Color backgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}

		/// <summary>
		/// World units covered by one screen pixel at the given distance in front of the camera.
		/// </summary>
		private float UnitsPerPixel(float distance)
		{
			float height = Screen.height > 0 ? Screen.height : 1;
			if (m_Orthographic)
			{
				return 2f * m_OrthographicSize / height;
			}
			return 2f * distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) / height;
		}

		/// <summary>
		/// Screen pixels (origin bottom left); z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float unitsPerPixel = UnitsPerPixel(local.z);
			if (unitsPerPixel == 0f)
			{
				unitsPerPixel = 1f;
			}
			return new Vector3(Screen.width * 0.5f + local.x / unitsPerPixel, Screen.height * 0.5f + local.y / unitsPerPixel, local.z);
		}
	}
}
