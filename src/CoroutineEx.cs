using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	/// <summary>
	/// Coroutine bodies that wait and then run one action; pass them to StartCoroutine.
	/// </summary>
	public static class CoroutineEx
	{
		public static IEnumerator NextFrame(UnityAction action, int frameCount = 1)
		{
			for (int i = 0; i < frameCount; i++)
			{
				yield return null;
			}

			Invoke(action);
		}

		public static IEnumerator NextTimer(float time, UnityAction action)
		{
			yield return new WaitForSeconds(time);
			Invoke(action);
		}

		public static IEnumerator NextRealTimer(float time, UnityAction action)
		{
			yield return new WaitForSecondsRealtime(time);
			Invoke(action);
		}

		private static void Invoke(UnityAction action)
		{
			if (action != null)
			{
				action.Invoke();
			}
		}
	}
}
