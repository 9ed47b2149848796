// Stand-in for Unity's Coroutine (UnityEngine): a running IEnumerator of a MonoBehaviour. It runs at once up to its
// first yield; then EngineLoop resumes it as the yielded value says: null or anything else = next frame (after
// Update), WaitForSeconds = game time, WaitForFixedUpdate = after the next fixed step, WaitForEndOfFrame = end of the
// frame, a Coroutine = when that one ends, an IEnumerator (CustomYieldInstruction too) = runs nested until it ends
// (a CustomYieldInstruction done at once, until the next frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase
		{
			Update,
			FixedUpdate,
			EndOfFrame
		}

		enum Wait
		{
			None,
			NextFrame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Coroutine
		}

		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		bool m_Done;
		bool m_Stopped;
		bool m_Stepping;
		Wait m_Wait;
		int m_WaitFrame;
		double m_ResumeTime;
		Coroutine m_WaitCoroutine;
		List<Coroutine> m_Waiters;

		Coroutine()
		{
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Stack.Push(routine);
			s_Running.Add(c);
			c.Step();
			return c;
		}

		internal void Stop()
		{
			if (m_Done)
				return;
			m_Stopped = true;
			if (!m_Stepping)
				Finish();
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (ReferenceEquals(c.m_Owner, owner))
					c.Stop();
			}
		}

		internal static void StopAllEverywhere()
		{
			foreach (Coroutine c in s_Running.ToArray())
				c.Stop();
			s_Running.Clear();
		}

		void Finish()
		{
			if (m_Done)
				return;
			m_Done = true;
			m_Stack.Clear();
			s_Running.Remove(this);
			if (m_Waiters != null)
			{
				List<Coroutine> waiters = m_Waiters;
				m_Waiters = null;
				foreach (Coroutine waiter in waiters)
				{
					if (!waiter.m_Done && waiter.m_Wait == Wait.Coroutine && waiter.m_WaitCoroutine == this)
						waiter.Step();
				}
			}
		}

		// Runs the coroutine until its next yield and records what it waits for.
		void Step()
		{
			m_Wait = Wait.None;
			m_WaitCoroutine = null;
			IEnumerator instruction = null;
			while (true)
			{
				if (m_Stopped || m_Done)
				{
					Finish();
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool more;
				m_Stepping = true;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					m_Stepping = false;
					Debug.LogException(e);
					Finish();
					return;
				}
				m_Stepping = false;
				if (m_Stopped)
				{
					Finish();
					return;
				}
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						Finish();
						return;
					}
					// Unity queries a CustomYieldInstruction once a frame: one done at its first query (a realtime
					// wait of 0 while the game is paused) still holds the coroutine until the next frame.
					if (top == instruction)
					{
						SetWait(null);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					m_Stack.Push(nested);
					instruction = nested as CustomYieldInstruction;
					continue;
				}
				SetWait(yielded);
				return;
			}
		}

		void SetWait(object yielded)
		{
			m_WaitFrame = Time.frameCount;
			WaitForSeconds seconds = yielded as WaitForSeconds;
			Coroutine other = yielded as Coroutine;
			if (seconds != null)
			{
				m_Wait = Wait.Seconds;
				m_ResumeTime = Time.s_Time + seconds.m_Seconds;
			}
			else if (yielded is WaitForFixedUpdate)
			{
				m_Wait = Wait.FixedUpdate;
			}
			else if (yielded is WaitForEndOfFrame)
			{
				m_Wait = Wait.EndOfFrame;
			}
			else if (other != null && !other.m_Done)
			{
				m_Wait = Wait.Coroutine;
				m_WaitCoroutine = other;
				if (other.m_Waiters == null)
					other.m_Waiters = new List<Coroutine>();
				other.m_Waiters.Add(this);
			}
			else
			{
				m_Wait = Wait.NextFrame;
			}
		}

		bool IsReady(Phase phase)
		{
			switch (m_Wait)
			{
				case Wait.NextFrame:
					return phase == Phase.Update && Time.frameCount > m_WaitFrame;
				case Wait.Seconds:
					return phase == Phase.Update && Time.frameCount > m_WaitFrame && Time.s_Time >= m_ResumeTime;
				case Wait.FixedUpdate:
					return phase == Phase.FixedUpdate;
				case Wait.EndOfFrame:
					return phase == Phase.EndOfFrame;
				default:
					return false;
			}
		}

		// Resumes every coroutine whose wait ends in this phase (each once; new ones wait for the next time).
		internal static void RunPhase(Phase phase)
		{
			if (s_Running.Count == 0)
				return;
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (!c.m_Done && c.IsReady(phase))
					c.Step();
			}
		}
	}
}
