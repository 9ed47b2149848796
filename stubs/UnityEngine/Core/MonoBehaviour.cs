// Stand-in for Unity's MonoBehaviour (UnityEngine): base of the game's scripts. Its messages (Awake, Start, Update, ...)
// are called by EngineLoop; coroutines run on the engine loop and stop when the GameObject is deactivated or destroyed.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.m_Owner, this))
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			Coroutine.StopAll(this);
		}
	}
}
