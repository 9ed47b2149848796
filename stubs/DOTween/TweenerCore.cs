// Small working replacement for DOTween's typed tweener (DG.Tweening.Core: TweenerCore, DOSetter) and its
// option types (DG.Tweening.Plugins.Options), written from the game's calls: the value goes through the setter, from
// a start value (fixed, or read through a reader when the tween starts) to an end value.
using System;

namespace DG.Tweening.Core
{
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal DOSetter<T1> m_setter;
		internal Func<T2> m_readStart;
		internal T2 m_startValue;
		internal T2 m_endValue;
		internal Func<T2, T2, float, T1> m_evaluate;

		internal TweenerCore(DOSetter<T1> setter, Func<T2> readStart, T2 startValue, T2 endValue, Func<T2, T2, float, T1> evaluate, float duration)
		{
			m_setter = setter;
			m_readStart = readStart;
			m_startValue = startValue;
			m_endValue = endValue;
			m_evaluate = evaluate;
			m_duration = duration;
		}

		internal override void Startup()
		{
			if (m_readStart != null)
			{
				m_startValue = m_readStart();
			}
		}

		internal override void Apply(float easedPosition)
		{
			m_setter(m_evaluate(m_startValue, m_endValue, easedPosition));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>
	/// Type argument of the Vector3 tweens. The axis a DOLocalMoveX/DOLocalMoveY/DOScaleY tween keeps to is held by
	/// the tween's setter.
	/// </summary>
	public struct VectorOptions
	{
	}

	/// <summary>Type argument of the float tweens made by DOTween.To.</summary>
	internal struct FloatOptions
	{
	}
}
