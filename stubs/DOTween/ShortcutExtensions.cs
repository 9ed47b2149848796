// Small working replacement for DOTween's shortcut calls (DG.Tweening.ShortcutExtensions), written from the game's
// calls: the DO... tweens on a Transform (local position, local scale, punch, shake) and DOKill. Each tween's target
// is the component it was made on, it reads the start value when it starts, and writes through the Transform's real
// properties (localPosition, localScale). Shakes move x and y only (the game is 2D).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>Kills every tween made on this component; with complete, each first goes to its end. Returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.KillByTarget(target, complete);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			// Only x moves; y and z keep whatever they are each frame.
			return Vector3Tween(target, () => target.localPosition, v =>
			{
				Vector3 p = target.localPosition;
				p.x = v.x;
				target.localPosition = p;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Vector3Tween(target, () => target.localPosition, v =>
			{
				Vector3 p = target.localPosition;
				p.y = v.y;
				target.localPosition = p;
			}, new Vector3(0f, endValue, 0f), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return Vector3Tween(target, () => target.localScale, v =>
			{
				Vector3 s = target.localScale;
				s.y = v.y;
				target.localScale = s;
			}, new Vector3(0f, endValue, 0f), duration);
		}

		/// <summary>
		/// Swings the local scale toward punch and back, vibrato times, shrinking to nothing so it ends on the start
		/// scale.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato)
		{
			return PunchTween(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato);
		}

		/// <summary>Swings the local position toward punch and back, vibrato times, ending on the start position.</summary>
		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato)
		{
			return PunchTween(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato);
		}

		/// <summary>
		/// Moves the local position to random points up to strength away, vibrato points a second, each turned about
		/// 180 degrees (give or take randomness) from the last; with fadeOut they shrink over the duration. Ends on the
		/// start position.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			return ShakeTween(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness, snapping, fadeOut);
		}

		/// <summary>Shakes the local scale the way DOShakePosition shakes the position.</summary>
		public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			return ShakeTween(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, false, fadeOut);
		}

		private static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(Component target, System.Func<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(setter, getter, Vector3.zero, endValue, (a, b, p) => a + (b - a) * p, duration);
			tween.SetTarget(target);
			DOTween.Register(tween);
			return tween;
		}

		private static Tweener PunchTween(Component target, System.Func<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato)
		{
			float oscillations = Mathf.Max(1, vibrato);
			var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(setter, getter, Vector3.zero, punch,
				(start, p, t) => start + p * ((1f - t) * Mathf.Sin(2f * Mathf.PI * oscillations * t)), duration);
			tween.SetTarget(target);
			DOTween.Register(tween);
			return tween;
		}

		private static Tweener ShakeTween(Component target, System.Func<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			// Offsets from the start value: 0 first and last, random points between.
			int segments = Mathf.Max(2, (int)(vibrato * duration));
			var points = new Vector3[segments + 1];
			float angle = Random.Range(0f, 360f);
			for (int i = 1; i < segments; i++)
			{
				float magnitude = fadeOut ? strength * (1f - (i - 1) / (float)segments) : strength;
				points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * magnitude, Mathf.Sin(angle * Mathf.Deg2Rad) * magnitude, 0f);
				angle += 180f + Random.Range(-randomness, randomness);
			}

			var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(setter, getter, Vector3.zero, Vector3.zero, (start, unused, t) =>
			{
				float at = Mathf.Clamp01(t) * segments;
				int index = Mathf.Min((int)at, segments - 1);
				Vector3 offset = points[index] + (points[index + 1] - points[index]) * (at - index);
				Vector3 value = start + offset;
				if (snapping)
				{
					value = new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
				}
				return value;
			}, duration);
			tween.SetTarget(target);
			DOTween.Register(tween);
			return tween;
		}
	}
}
