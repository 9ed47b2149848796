// Plain stand-in for Unity's Camera (UnityEngine): holds its settings and converts points between
// world, screen and viewport space from its transform, its projection and the Screen size. Nothing is
// drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private static readonly List<Camera> s_Cameras = new List<Camera>();

		private float m_OrthographicSize = 5f;
		private bool m_Orthographic;
		private float m_FieldOfView = 60f;
		private float m_Depth;
		private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		public Camera()
		{
			s_Cameras.Add(this);
		}

		/// <summary>
		/// The first enabled camera on an active GameObject tagged "MainCamera", or else the first
		/// such camera of any tag; null when there is none.
		/// </summary>
		public static Camera main
		{
			get
			{
				s_Cameras.RemoveAll(c => c == null);
				Camera first = null;
				for (int i = 0; i < s_Cameras.Count; ++i)
				{
					Camera camera = s_Cameras[i];
					if (camera.gameObject == null || !camera.isActiveAndEnabled)
					{
						continue;
					}
					if (camera.gameObject.CompareTag("MainCamera"))
					{
						return camera;
					}
					if (first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}

		/// <summary>
		/// Half the height of the view in world units, for an orthographic camera.
		/// </summary>
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		/// <summary>
		/// Vertical view angle in degrees, for a perspective camera.
		/// </summary>
		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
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

		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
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

		/// <summary>
		/// The world point at the screen pixel, position.z units in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = UnitsPerPixel(position.z);
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * unitsPerPixel, (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>
		/// Viewport space: (0,0) bottom left to (1,1) top right; z is the distance in front.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			float width = Screen.width > 0 ? Screen.width : 1;
			float height = Screen.height > 0 ? Screen.height : 1;
			return new Vector3(screen.x / width, screen.y / height, screen.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}
	}
}
