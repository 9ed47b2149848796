// Plain stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): an event that keeps a
// real list of listeners; Invoke calls them in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listener list shared by the event classes. Invoke works on a copy of the list, so listeners
	/// added or removed by a listener take effect from the next Invoke.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Listeners = new List<Delegate>();

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
			{
				m_Listeners.Add(call);
			}
		}

		protected void RemoveDelegate(Delegate call)
		{
			if (call != null)
			{
				m_Listeners.RemoveAll(d => d.Equals(call));
			}
		}

		protected Delegate[] GetListenersCopy()
		{
			return m_Listeners.ToArray();
		}

		public void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveDelegate(call);
		}

		public void Invoke()
		{
			Delegate[] calls = GetListenersCopy();
			for (int i = 0; i < calls.Length; ++i)
			{
				((UnityAction)calls[i])();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			Delegate[] calls = GetListenersCopy();
			for (int i = 0; i < calls.Length; ++i)
			{
				((UnityAction<T0>)calls[i])(arg0);
			}
		}
	}
}
