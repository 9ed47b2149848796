// Small working replacement for DOTween's tweens (DG.Tweening: Tween, Tweener, TweenCallback, Ease), written from
// the game's calls. A tween waits out its delay, reads its start value, then moves its value over its duration with
// its ease each frame (DOTween's runner, DOTween.cs), plays its loops (Restart: each loop starts again from the start
// value), calls onUpdate after every change and onComplete at the end. A tween with a target object is killed when
// that object is destroyed.
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// The eases the game uses (and OutQuad, DOTween's default ease), computed by EaseEvaluator.
	/// </summary>
	public enum Ease
	{
		Linear,
		InSine,
		OutQuad,
		OutExpo
	}

	public abstract class Tween
	{
		public TweenCallback onComplete;
		public TweenCallback onUpdate;
		public object id;

		internal Object m_target;
		internal bool m_hasTarget;
		internal float m_duration;
		internal float m_delay;
		internal int m_loops = 1;
		internal Ease m_ease = Ease.OutQuad;
		internal bool m_isIndependentUpdate;
		internal bool m_active = true;

		private bool m_started;
		private float m_delayElapsed;
		private float m_position;
		private int m_completedLoops;

		/// <summary>Reads the start value, once, when the delay is over.</summary>
		internal abstract void Startup();

		/// <summary>Sets the value for an eased position (0 = start, 1 = end).</summary>
		internal abstract void Apply(float easedPosition);

		internal void SetTarget(Object target)
		{
			m_target = target;
			m_hasTarget = true;
		}

		/// <summary>Advances the tween by deltaTime; returns false once it has ended or was killed.</summary>
		internal bool Step(float deltaTime)
		{
			if (!m_active)
			{
				return false;
			}

			if (m_hasTarget && m_target == null)
			{
				m_active = false;
				return false;
			}

			if (m_delayElapsed < m_delay)
			{
				m_delayElapsed += deltaTime;
				if (m_delayElapsed < m_delay)
				{
					return true;
				}
				deltaTime = m_delayElapsed - m_delay;
			}

			if (!m_started)
			{
				m_started = true;
				Startup();
			}

			m_position += deltaTime;
			while (m_position >= m_duration)
			{
				if (m_loops >= 0 && m_completedLoops + 1 >= m_loops)
				{
					Finish();
					return false;
				}

				m_completedLoops++;
				if (m_duration <= 0f)
				{
					m_position = 0f;
					break;
				}
				m_position -= m_duration;
			}

			Apply(EaseEvaluator.Evaluate(m_ease, m_duration > 0f ? m_position / m_duration : 1f));
			if (onUpdate != null)
			{
				onUpdate();
			}
			return true;
		}

		/// <summary>Stops the tween; with complete, it first jumps to its end value and calls onComplete.</summary>
		internal void DoKill(bool complete)
		{
			if (!m_active)
			{
				return;
			}

			if (complete)
			{
				if (!m_started)
				{
					m_started = true;
					Startup();
				}
				Finish();
			}

			m_active = false;
		}

		private void Finish()
		{
			Apply(EaseEvaluator.Evaluate(m_ease, 1f));
			if (onUpdate != null)
			{
				onUpdate();
			}

			// Inactive before onComplete, so a Kill made from inside the callback does nothing.
			m_active = false;
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}

	internal static class EaseEvaluator
	{
		/// <summary>Eased position for t in 0..1.</summary>
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InSine:
					return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
				case Ease.OutQuad:
					return -t * (t - 2f);
				case Ease.OutExpo:
					return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				default:
					return t;
			}
		}
	}
}
