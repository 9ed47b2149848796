// Small working replacement for ProCamera2D's camera (Com.LuisPedroFonseca.ProCamera2D: ProCamera2D, CameraTarget),
// written from the game's calls. Each frame (LateUpdate) it moves the camera's transform on x and y toward the
// influence-weighted mid point of its targets plus its offsets (OffsetX/OffsetY are fractions of half the screen
// size), smoothed with HorizontalFollowSmoothness/VerticalFollowSmoothness (seconds, as Mathf.SmoothDamp), moves the
// camera size toward a zoom asked by a ProCamera2DTriggerZoom, keeps the view inside an enabled
// ProCamera2DNumericBoundaries, and adds the offset of a running ProCamera2DShake (all on the same GameObject).
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class CameraTarget
	{
		public Transform TargetTransform;
		public float TargetInfluenceH = 1f;
		public float TargetInfluenceV = 1f;

		// Share of the influence in use (0..1), moving by m_blendSpeed a second; removed when it falls to 0 while removing.
		internal float m_blend = 1f;
		internal float m_blendSpeed;
		internal bool m_removing;
	}

	public class ProCamera2D : MonoBehaviour
	{
		/// <summary>The camera that woke up last.</summary>
		public static ProCamera2D Instance { get; private set; }

		public List<CameraTarget> CameraTargets = new List<CameraTarget>();

		public bool FollowHorizontal = true;
		public bool FollowVertical = true;
		public float HorizontalFollowSmoothness = 0.15f;
		public float VerticalFollowSmoothness = 0.15f;
		public float OffsetX;
		public float OffsetY;

		private Camera m_camera;
		private float m_startSize;
		private float m_velocityX;
		private float m_velocityY;

		private bool m_hasZoomTarget;
		private float m_zoomTarget;
		// The camera size as last set from outside the zoom, and the size the zoom wrote last (NaN before).
		private float m_baseSize;
		private float m_zoomWritten = float.NaN;
		private float m_zoomSmoothness;
		private float m_zoomVelocity;

		// Position without the shake offset, and the position written last frame: when something else has moved
		// the camera since, its new position is taken as it is.
		private Vector3 m_unshaken;
		private Vector3 m_written;
		private bool m_hasWritten;

		/// <summary>Camera size (orthographic) the zoom triggers start from.</summary>
		internal float StartSize
		{
			get { return m_startSize; }
		}

		private void Awake()
		{
			Instance = this;
			m_camera = GetComponent<Camera>();
			if (m_camera != null)
			{
				m_startSize = m_camera.orthographicSize;
			}
		}

		private void OnDestroy()
		{
			if (ReferenceEquals(Instance, this))
			{
				Instance = null;
			}
		}

		/// <summary>Follows targetTransform too; its influence grows from 0 over duration seconds (at once for 0).</summary>
		public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH, float targetInfluenceV, float duration = 0f)
		{
			var target = new CameraTarget
			{
				TargetTransform = targetTransform,
				TargetInfluenceH = targetInfluenceH,
				TargetInfluenceV = targetInfluenceV
			};
			if (duration > 0f)
			{
				target.m_blend = 0f;
				target.m_blendSpeed = 1f / duration;
			}
			CameraTargets.Add(target);
			return target;
		}

		public void RemoveCameraTarget(Transform targetTransform)
		{
			CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
		}

		/// <summary>Stops following every target; their influence fades out over duration seconds (at once for 0).</summary>
		public void RemoveAllCameraTargets(float duration = 0f)
		{
			if (duration <= 0f)
			{
				CameraTargets.Clear();
				return;
			}

			for (int i = 0; i < CameraTargets.Count; i++)
			{
				CameraTargets[i].m_removing = true;
				CameraTargets[i].m_blendSpeed = 1f / duration;
			}
		}

		/// <summary>
		/// Sets the size the zoom triggers start from: newSize is the screen size in world units, or zero for the
		/// camera's size as last set from outside the zoom (so a zoom trigger of 1 brings the camera back to it).
		/// </summary>
		public void ResetStartSize(Vector2 newSize)
		{
			if (newSize != Vector2.zero)
			{
				m_startSize = newSize.y * 0.5f;
			}
			else if (m_camera != null)
			{
				m_startSize = BaseSize();
			}
		}

		private float BaseSize()
		{
			if (m_camera.orthographicSize != m_zoomWritten)
			{
				m_baseSize = m_camera.orthographicSize;
			}
			return m_baseSize;
		}

		/// <summary>Moves the camera size toward size, smoothed over smoothness seconds.</summary>
		internal void ZoomTo(float size, float smoothness)
		{
			if (!m_hasZoomTarget || m_zoomTarget != size)
			{
				m_zoomVelocity = 0f;
			}
			m_hasZoomTarget = true;
			m_zoomTarget = size;
			m_zoomSmoothness = smoothness;
		}

		/// <summary>Influence-weighted mid point of the targets on x and y; false without targets.</summary>
		internal bool TryGetTargetsMidPoint(out Vector2 midPoint)
		{
			float sumX = 0f, weightX = 0f, sumY = 0f, weightY = 0f;
			for (int i = 0; i < CameraTargets.Count; i++)
			{
				CameraTarget target = CameraTargets[i];
				if (target.TargetTransform == null)
				{
					continue;
				}
				Vector3 p = target.TargetTransform.position;
				float h = target.TargetInfluenceH * target.m_blend;
				float v = target.TargetInfluenceV * target.m_blend;
				sumX += p.x * h;
				weightX += h;
				sumY += p.y * v;
				weightY += v;
			}

			midPoint = new Vector2(weightX > 0f ? sumX / weightX : 0f, weightY > 0f ? sumY / weightY : 0f);
			return weightX > 0f || weightY > 0f;
		}

		/// <summary>Width and height of the view in world units.</summary>
		internal Vector2 ScreenSizeInWorld()
		{
			float height = m_camera != null ? m_camera.orthographicSize * 2f : 0f;
			float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			return new Vector2(height * aspect, height);
		}

		private void LateUpdate()
		{
			float deltaTime = Time.deltaTime;
			Vector3 current = transform.position;
			Vector3 position = (m_hasWritten && current == m_written) ? m_unshaken : current;

			UpdateTargetBlends(deltaTime);

			if (m_hasZoomTarget && m_camera != null)
			{
				BaseSize();
				float size = m_zoomSmoothness > 0f
					? Mathf.SmoothDamp(m_camera.orthographicSize, m_zoomTarget, ref m_zoomVelocity, m_zoomSmoothness)
					: m_zoomTarget;
				if (Mathf.Abs(size - m_zoomTarget) < 0.0001f)
				{
					size = m_zoomTarget;
					m_hasZoomTarget = false;
				}
				m_camera.orthographicSize = size;
				m_zoomWritten = size;
			}

			Vector2 screen = ScreenSizeInWorld();
			Vector2 midPoint;
			if (TryGetTargetsMidPoint(out midPoint))
			{
				if (FollowHorizontal)
				{
					position.x = Follow(position.x, midPoint.x + OffsetX * screen.x * 0.5f, ref m_velocityX, HorizontalFollowSmoothness);
				}
				if (FollowVertical)
				{
					position.y = Follow(position.y, midPoint.y + OffsetY * screen.y * 0.5f, ref m_velocityY, VerticalFollowSmoothness);
				}
			}

			ProCamera2DNumericBoundaries boundaries = GetComponent<ProCamera2DNumericBoundaries>();
			if (boundaries != null && boundaries.enabled)
			{
				position = boundaries.Clamp(position, screen * 0.5f);
			}

			Vector3 shakeOffset = Vector3.zero;
			ProCamera2DShake shake = GetComponent<ProCamera2DShake>();
			if (shake != null)
			{
				shakeOffset = shake.m_offset;
			}

			m_unshaken = position;
			transform.position = position + shakeOffset;
			m_written = transform.position;
			m_hasWritten = true;
		}

		private void UpdateTargetBlends(float deltaTime)
		{
			for (int i = CameraTargets.Count - 1; i >= 0; i--)
			{
				CameraTarget target = CameraTargets[i];
				if (target.m_removing)
				{
					target.m_blend -= target.m_blendSpeed * deltaTime;
					if (target.m_blend <= 0f)
					{
						CameraTargets.RemoveAt(i);
					}
				}
				else if (target.m_blend < 1f)
				{
					target.m_blend = Mathf.Min(1f, target.m_blend + target.m_blendSpeed * deltaTime);
				}
			}
		}

		private static float Follow(float current, float goal, ref float velocity, float smoothness)
		{
			if (smoothness <= 0f)
			{
				velocity = 0f;
				return goal;
			}
			return Mathf.SmoothDamp(current, goal, ref velocity, smoothness);
		}
	}

	public static class Utils
	{
		/// <summary>Value between start and end at value (0..1, clamped) along a quadratic ease.</summary>
		public static float EaseFromTo(float start, float end, float value, EaseType type)
		{
			float t = Mathf.Clamp01(value);
			float eased;
			switch (type)
			{
				case EaseType.EaseIn:
					eased = t * t;
					break;
				case EaseType.EaseOut:
					eased = t * (2f - t);
					break;
				case EaseType.EaseInOut:
					eased = t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
					break;
				default:
					eased = t;
					break;
			}
			return start + (end - start) * eased;
		}
	}
}
