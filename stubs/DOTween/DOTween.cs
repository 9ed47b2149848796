// Small working replacement for DOTween's entry class (DG.Tweening.DOTween) and its runner
// (DG.Tweening.Core.DOTweenComponent), written from the game's calls. Every tween made is stepped each frame by a
// MonoBehaviour on a hidden GameObject, created on first use and kept across scenes, with Time.deltaTime.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		internal static readonly List<Tween> s_tweens = new List<Tween>();
		private static DOTweenComponent s_component;

		/// <summary>Tweens a float from startValue to endValue, handing each new value to setter.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			var tween = new TweenerCore<float, float, FloatOptions>(setter, null, startValue, endValue, (a, b, p) => a + (b - a) * p, duration);
			Register(tween);
			return tween;
		}

		internal static void Register(Tween tween)
		{
			if (s_component == null)
			{
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(go);
				s_component = go.AddComponent<DOTweenComponent>();
			}
			s_tweens.Add(tween);
		}

		/// <summary>Kills every tween of that target; returns how many.</summary>
		internal static int KillByTarget(Object target, bool complete)
		{
			int count = 0;
			var tweens = s_tweens.ToArray();
			for (int i = 0; i < tweens.Length; i++)
			{
				if (tweens[i].m_active && tweens[i].m_hasTarget && ReferenceEquals(tweens[i].m_target, target))
				{
					tweens[i].DoKill(complete);
					count++;
				}
			}
			return count;
		}
	}
}

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			List<Tween> tweens = DOTween.s_tweens;
			// A tween made from a callback during this loop starts on the next frame.
			int count = tweens.Count;
			for (int i = 0; i < count; i++)
			{
				Tween tween = tweens[i];
				tween.Step(tween.m_isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			tweens.RemoveAll(t => !t.m_active);
		}

		private void OnDestroy()
		{
			DOTween.s_tweens.Clear();
		}
	}
}
