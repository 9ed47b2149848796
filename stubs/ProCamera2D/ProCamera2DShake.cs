// Small working replacement for ProCamera2D's shake (Com.LuisPedroFonseca.ProCamera2D: ProCamera2DShake,
// ShakePreset), written from the game's calls (Shake by preset name, StopShaking, OnShakeCompleted). A shake moves an
// offset through random points up to Strength away (Vibrato points a second, each turned about 180 degrees, give or
// take Randomness degrees, from the last), shrinking to nothing over Duration; the ProCamera2D on the same GameObject
// adds the offset to the camera position. Presets are editor assets: the host fills ShakePresets (name = preset name).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ShakePreset : ScriptableObject
	{
		public Vector2 Strength = new Vector2(1f, 1f);
		public float Duration = 0.5f;
		public int Vibrato = 10;
		public float Randomness = 90f;
	}

	public class ProCamera2DShake : MonoBehaviour
	{
		public List<ShakePreset> ShakePresets = new List<ShakePreset>();

		/// <summary>Called when a shake has run its whole duration (not when stopped).</summary>
		public Action OnShakeCompleted;

		internal Vector3 m_offset;

		private Vector3[] m_points;
		private float m_duration;
		private float m_elapsed;
		private bool m_shaking;

		/// <summary>Starts the shake of the preset with that name, replacing one in progress.</summary>
		public void Shake(string presetName)
		{
			ShakePreset preset = null;
			for (int i = 0; i < ShakePresets.Count; i++)
			{
				if (ShakePresets[i] != null && ShakePresets[i].name == presetName)
				{
					preset = ShakePresets[i];
					break;
				}
			}

			if (preset == null)
			{
				Debug.LogWarning("ProCamera2DShake: no shake preset named " + presetName);
				return;
			}

			int segments = Mathf.Max(2, (int)(preset.Vibrato * preset.Duration));
			m_points = new Vector3[segments + 1];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 1; i < segments; i++)
			{
				float fade = 1f - (i - 1) / (float)segments;
				m_points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * preset.Strength.x * fade, Mathf.Sin(angle * Mathf.Deg2Rad) * preset.Strength.y * fade, 0f);
				angle += 180f + UnityEngine.Random.Range(-preset.Randomness, preset.Randomness);
			}

			m_duration = preset.Duration;
			m_elapsed = 0f;
			m_shaking = true;
		}

		public void StopShaking()
		{
			m_shaking = false;
			m_offset = Vector3.zero;
		}

		private void Update()
		{
			if (!m_shaking)
			{
				return;
			}

			m_elapsed += Time.deltaTime;
			if (m_elapsed >= m_duration)
			{
				m_shaking = false;
				m_offset = Vector3.zero;
				if (OnShakeCompleted != null)
				{
					OnShakeCompleted();
				}
				return;
			}

			int segments = m_points.Length - 1;
			float at = m_elapsed / m_duration * segments;
			int index = Mathf.Min((int)at, segments - 1);
			m_offset = m_points[index] + (m_points[index + 1] - m_points[index]) * (at - index);
		}
	}
}
