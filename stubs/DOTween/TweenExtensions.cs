// Small working replacement for DOTween's settings and control calls (DG.Tweening: TweenSettingsExtensions,
// TweenExtensions), written from the game's calls: SetEase, SetDelay, SetLoops, SetId and Kill.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_ease = ease;
			return t;
		}

		/// <summary>Waits this many seconds before the tween reads its start value and starts moving.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.m_delay = delay;
			return t;
		}

		/// <summary>Plays the tween this many times, each loop again from the start value; -1 loops forever, 0 plays once.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (loops < -1)
			{
				loops = -1;
			}
			else if (loops == 0)
			{
				loops = 1;
			}
			t.m_loops = loops;
			return t;
		}

		public static T SetId<T>(this T t, object objectId) where T : Tween
		{
			t.id = objectId;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween; with complete, it first goes to its end value and calls onComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			t.DoKill(complete);
		}
	}
}
