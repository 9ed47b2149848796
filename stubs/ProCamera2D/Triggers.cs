// Small working replacement for ProCamera2D's triggers (Com.LuisPedroFonseca.ProCamera2D: BaseTrigger,
// ProCamera2DTriggerBoundaries, ProCamera2DTriggerZoom), written from the game's calls. A trigger works on its
// ProCamera2D (ProCamera2D.Instance when none is set). Each frame it checks whether the mid point of that camera's
// targets is inside its area (centred on the trigger, sized by its scale: a rectangle, or a circle as wide as scale
// x) and calls EnteredTrigger / ExitedTrigger when that changes.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public abstract class BaseTrigger : MonoBehaviour
	{
		public ProCamera2D ProCamera2D;
		public TriggerShape TriggerShape = TriggerShape.RECTANGLE;

		private bool m_inside;

		/// <summary>The camera this trigger works on.</summary>
		protected ProCamera2D TargetCamera
		{
			get { return ProCamera2D != null ? ProCamera2D : ProCamera2D.Instance; }
		}

		protected virtual void EnteredTrigger()
		{
		}

		protected virtual void ExitedTrigger()
		{
		}

		/// <summary>Per-frame work of a trigger, after the area check.</summary>
		protected virtual void UpdateTrigger()
		{
		}

		private void Update()
		{
			ProCamera2D camera = TargetCamera;
			Vector2 point;
			if (camera != null && camera.TryGetTargetsMidPoint(out point))
			{
				bool inside = IsInside(point);
				if (inside && !m_inside)
				{
					m_inside = true;
					EnteredTrigger();
				}
				else if (!inside && m_inside)
				{
					m_inside = false;
					ExitedTrigger();
				}
			}

			UpdateTrigger();
		}

		private bool IsInside(Vector2 point)
		{
			Vector3 center = transform.position;
			Vector3 size = transform.lossyScale;
			if (TriggerShape == TriggerShape.CIRCLE)
			{
				float radius = Mathf.Abs(size.x) * 0.5f;
				return (point - (Vector2)center).sqrMagnitude <= radius * radius;
			}
			return Mathf.Abs(point.x - center.x) <= Mathf.Abs(size.x) * 0.5f
				&& Mathf.Abs(point.y - center.y) <= Mathf.Abs(size.y) * 0.5f;
		}
	}

	/// <summary>On entering, sets its boundaries (as they were at Setup) on NumericBoundaries and enables it.</summary>
	public class ProCamera2DTriggerBoundaries : BaseTrigger
	{
		public ProCamera2DNumericBoundaries NumericBoundaries;

		public bool UseTopBoundary;
		public float TopBoundary;
		public bool UseBottomBoundary;
		public float BottomBoundary;
		public bool UseLeftBoundary;
		public float LeftBoundary;
		public bool UseRightBoundary;
		public float RightBoundary;

		private NumericBoundariesSettings m_settings;
		private bool m_isSetup;

		private void Start()
		{
			if (!m_isSetup)
			{
				Setup();
			}
		}

		/// <summary>
		/// Takes the current boundary values as the ones to apply on entering, and finds the camera's numeric
		/// boundaries when none is set.
		/// </summary>
		public void Setup()
		{
			if (NumericBoundaries == null && TargetCamera != null)
			{
				NumericBoundaries = TargetCamera.GetComponent<ProCamera2DNumericBoundaries>();
			}

			m_settings = new NumericBoundariesSettings
			{
				UseNumericBoundaries = true,
				UseTopBoundary = UseTopBoundary,
				TopBoundary = TopBoundary,
				UseBottomBoundary = UseBottomBoundary,
				BottomBoundary = BottomBoundary,
				UseLeftBoundary = UseLeftBoundary,
				LeftBoundary = LeftBoundary,
				UseRightBoundary = UseRightBoundary,
				RightBoundary = RightBoundary
			};
			m_isSetup = true;
		}

		protected override void EnteredTrigger()
		{
			if (!m_isSetup)
			{
				Setup();
			}

			if (NumericBoundaries == null)
			{
				return;
			}

			NumericBoundaries.UseTopBoundary = m_settings.UseTopBoundary;
			NumericBoundaries.TopBoundary = m_settings.TopBoundary;
			NumericBoundaries.UseBottomBoundary = m_settings.UseBottomBoundary;
			NumericBoundaries.BottomBoundary = m_settings.BottomBoundary;
			NumericBoundaries.UseLeftBoundary = m_settings.UseLeftBoundary;
			NumericBoundaries.LeftBoundary = m_settings.LeftBoundary;
			NumericBoundaries.UseRightBoundary = m_settings.UseRightBoundary;
			NumericBoundaries.RightBoundary = m_settings.RightBoundary;
			NumericBoundaries.enabled = m_settings.UseNumericBoundaries;
		}
	}

	/// <summary>
	/// While entered, zooms its camera to TargetZoom (with SetSizeAsMultiplier: the start size divided by
	/// TargetZoom, so 2 shows half as much; otherwise TargetZoom is the camera size), smoothed over ZoomSmoothness
	/// seconds; on exit it goes back to the size it had on entering.
	/// </summary>
	public class ProCamera2DTriggerZoom : BaseTrigger
	{
		public bool SetSizeAsMultiplier = true;
		public float TargetZoom = 1.5f;
		public float ZoomSmoothness = 1f;

		private bool m_zooming;
		private float m_startSize;

		protected override void EnteredTrigger()
		{
			ProCamera2D camera = TargetCamera;
			if (camera == null)
			{
				return;
			}
			m_startSize = camera.StartSize;
			m_zooming = true;
		}

		protected override void ExitedTrigger()
		{
			if (!m_zooming)
			{
				return;
			}
			m_zooming = false;

			ProCamera2D camera = TargetCamera;
			if (camera != null)
			{
				camera.ZoomTo(m_startSize, ZoomSmoothness);
			}
		}

		protected override void UpdateTrigger()
		{
			ProCamera2D camera = TargetCamera;
			if (m_zooming && camera != null)
			{
				camera.ZoomTo(SetSizeAsMultiplier ? m_startSize / TargetZoom : TargetZoom, ZoomSmoothness);
			}
		}
	}
}
