/*
 * Keeps a UI element over a world transform by projecting that transform through a camera on each
 * late update, adding offsets in world space and in screen space. Setup parents the element to the
 * in-game effects canvas if it has no parent, resets its local placement and starts following.
 * Reset stops following, and disabling clears the target.
 */
using ObmeRix.ProCamera;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIFollowObject
	/// </summary>
	public class UIFollowObject : XBehaviour
	{
		public bool UseFollow = false;

		public Camera m_camera;
		public CanvasScaler m_canvasScaler;
		public Transform m_followingPoint;

		public Vector3 m_offset;
		public Vector3 m_targetPosition;
		public Vector3 WorldOffset;
		public Vector3 ScreenOffset;

		protected CanvasScaler canvasScaler
		{
			get
			{
				if (m_canvasScaler == null)
				{
					// Found once among the parents and then cached. Follow does nothing while no
					// scaler is found.
					m_canvasScaler = this.FindFirstParentCompnent<CanvasScaler>();
				}
				return m_canvasScaler;
			}
		}

		protected override void OnStart()
		{
			// Falls back to the main camera when none is assigned, on start and again on each
			// enable.
			if (m_camera == null)
			{
				m_camera = XMainCamera.Instance.MyCamera;
			}
		}

		protected override void OnEnabled()
		{
			if (m_camera == null)
			{
				m_camera = XMainCamera.Instance.MyCamera;
			}
		}

		protected override void OnDisabled()
		{
			base.OnDisabled();

			m_followingPoint = null;
			m_offset = Vector3.zero;
		}

		/// <summary>
		/// Running in LateUpdate means the element uses the target's position after that frame's
		/// updates.
		/// </summary>
		private void LateUpdate()
		{
			if (UseFollow)
			{
				Follow();
			}
		}

		public void Follow()
		{
			if (m_camera == null)
			{
				return;
			}
			if (canvasScaler == null)
			{
				return;
			}
			if (m_followingPoint == null)
			{
				return;
			}

			Vector3 position = m_followingPoint.position + WorldOffset;
			Vector3 result = m_camera.WorldToScreenPoint(position) + ScreenOffset;
			// Screen depth is zeroed so the element stays on the canvas plane.
			result.z = 0;

			this.position = result;
		}

		public void Setup(Transform point)
		{
			if (transform == null)
			{
				return;
			}
			if (transform.parent == null)
			{
				CanvasOrder order = CanvasManager.Get(CanvasOrderNames.IngameVFX);
				if (order == null)
				{
					return;
				}
				transform.SetParent(order.transform, false);
			}

			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			UseFollow = true;

			m_followingPoint = point;
			Follow();
		}

		public void Reset()
		{
			UseFollow = false;
			m_followingPoint = null;
		}
	}
}
