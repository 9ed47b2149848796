// The host's stand-in for the animator controller and its clips (Unity editor assets) of the animators that Prefabs
// builds: the Animator stand-in changes state only through Play and plays no clips. Put beside an Animator, this
// component does in the animator's update (OnAnimatorMove, which the Animator stand-in sends after it has switched to
// the states played since its last update) what the controller and the clips would do, and no more:
// - the controller's entry: a layer that has played nothing yet enters DefaultState;
// - the controller's exit transitions: a state that does not loop, once played to its end, goes on to ExitState;
// - the clips' animation events: when a state's time passes the time of an event in its clip, the event's function
//   is called on the Animator's GameObject by name, with the event's int parameter, as Unity's animation events are
//   (a function that takes an enum gets the int as that enum).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ObmeRix.Example
{
	public class AnimatorClipPlayer : MonoBehaviour
	{
		/// <summary>
		/// An animation event of the clip that plays in State, at NormalizedTime of it.
		/// </summary>
		[Serializable]
		public class ClipEvent
		{
			public string State;
			public float NormalizedTime;
			public string Function;
			public bool HasIntParameter;
			public int IntParameter;

			/// <summary>
			/// When set, the int parameter is this animator float's value: the state is a blend of clips picked by that
			/// parameter, and each clip's event carries its own number.
			/// </summary>
			public string IntParameterFromFloat;
		}

		public string DefaultState = "Idle";
		public string ExitState = "Idle";
		public List<ClipEvent> Events = new List<ClipEvent>();

		private Animator m_animator;
		private int m_stateHash;
		private float m_lastTime;

		public void AddEvent(string state, float normalizedTime, string function)
		{
			ClipEvent clipEvent = new ClipEvent();
			clipEvent.State = state;
			clipEvent.NormalizedTime = normalizedTime;
			clipEvent.Function = function;
			Events.Add(clipEvent);
		}

		public void AddEvent(string state, float normalizedTime, string function, int intParameter)
		{
			AddEvent(state, normalizedTime, function);
			Events[Events.Count - 1].HasIntParameter = true;
			Events[Events.Count - 1].IntParameter = intParameter;
		}

		public void AddEventWithFloatParameter(string state, float normalizedTime, string function, string floatParameter)
		{
			AddEvent(state, normalizedTime, function);
			Events[Events.Count - 1].HasIntParameter = true;
			Events[Events.Count - 1].IntParameterFromFloat = floatParameter;
		}

		private void Awake()
		{
			m_animator = GetComponent<Animator>();
		}

		private void OnAnimatorMove()
		{
			if (m_animator == null)
			{
				return;
			}

			AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
			if (info.shortNameHash == 0)
			{
				if (!string.IsNullOrEmpty(DefaultState))
				{
					m_animator.Play(DefaultState);
				}
				return;
			}

			// A new state, or the same one played again from its start.
			float time = info.normalizedTime;
			if (info.shortNameHash != m_stateHash || time < m_lastTime)
			{
				m_stateHash = info.shortNameHash;
				m_lastTime = -1e-4f;
			}

			float previous = m_lastTime;
			m_lastTime = time;
			if (!info.loop)
			{
				time = Mathf.Min(time, 1f);
			}

			// The exit first: a state that an event plays comes later and wins.
			if (!info.loop && info.normalizedTime >= 1f && !string.IsNullOrEmpty(ExitState) && !info.IsName(ExitState))
			{
				m_animator.Play(ExitState);
			}

			for (int i = 0; i < Events.Count; i++)
			{
				ClipEvent clipEvent = Events[i];
				if (!info.IsName(clipEvent.State))
				{
					continue;
				}

				// Passed in this frame (once per loop for a looping clip, once for another).
				bool passed = info.loop
					? Mathf.FloorToInt(time - clipEvent.NormalizedTime) > Mathf.FloorToInt(previous - clipEvent.NormalizedTime)
					: previous < clipEvent.NormalizedTime && time >= clipEvent.NormalizedTime;
				if (passed)
				{
					Fire(clipEvent);
				}
			}
		}

		private void Fire(ClipEvent clipEvent)
		{
			if (!clipEvent.HasIntParameter)
			{
				gameObject.SendMessage(clipEvent.Function, null, SendMessageOptions.DontRequireReceiver);
				return;
			}

			int value = clipEvent.IntParameter;
			if (!string.IsNullOrEmpty(clipEvent.IntParameterFromFloat))
			{
				value = Mathf.RoundToInt(m_animator.GetFloat(clipEvent.IntParameterFromFloat));
			}
			gameObject.SendMessage(clipEvent.Function, ToParameter(clipEvent.Function, value),
				SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// The int as the enum that a receiver's function of that name takes, else the int itself.
		/// </summary>
		private object ToParameter(string function, int value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				foreach (MethodInfo method in behaviour.GetType().GetMethods(flags))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name == function && parameters.Length == 1 && parameters[0].ParameterType.IsEnum)
					{
						return Enum.ToObject(parameters[0].ParameterType, value);
					}
				}
			}
			return value;
		}
	}
}
