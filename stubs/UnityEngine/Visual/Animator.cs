// Plain stand-in for Unity's Animator (UnityEngine): keeps declared parameters and their values, the
// state last played and its normalized time (advancing with scaled time times speed). There is no
// controller graph: states change only through Play, and triggers stay set until ResetTrigger.
// As in Unity, Play only asks for the state: the switch, with the behaviours' OnStateExit and
// OnStateEnter, happens in the animators' update that EngineLoop runs each frame after Update and
// the coroutines, before LateUpdate. That update then sends OnAnimatorMove to the GameObject (where
// the host plays what the controller and its clips would do) and carries out what it played.
// Host-facing additions (not in Unity): AddParameter, AddState and AddStateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;

		public int nameHash
		{
			get { return Animator.StringToHash(name); }
		}
	}

	/// <summary>
	/// Describes an animator state: its name, loop flag and normalized time (whole part =
	/// completed loops).
	/// </summary>
	public struct AnimatorStateInfo
	{
		private int m_FullPath;
		private int m_ShortName;
		private float m_NormalizedTime;
		private bool m_Loop;

		internal AnimatorStateInfo(int fullPath, int shortName, float normalizedTime, bool loop)
		{
			m_FullPath = fullPath;
			m_ShortName = shortName;
			m_NormalizedTime = normalizedTime;
			m_Loop = loop;
		}

		public int shortNameHash
		{
			get { return m_ShortName; }
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}

		public bool loop
		{
			get { return m_Loop; }
		}

		/// <summary>
		/// True for the state's name ("Idle") or its full path ("Base Layer.Idle").
		/// </summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPath || hash == m_ShortName;
		}
	}

	/// <summary>
	/// Receives state enter/exit calls from the Animators it was added to.
	/// </summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		private const string kBaseLayerName = "Base Layer";
		private const float kDefaultStateLength = 1f;

		private class StateDefinition
		{
			public string name;
			public float length;
			public bool loop;
		}

		private class LayerState
		{
			public bool playing;
			public string name;
			public int shortNameHash;
			public int fullPathHash;
			public float length = kDefaultStateLength;
			public bool loop;
			public float normalizedTime;
			// Asked for by Play, carried out by the animator's update.
			public string pendingName;
			public float pendingTime;
		}

		private static readonly List<Animator> s_Enabled = new List<Animator>();

		// Declarations (copied by Instantiate, like the controller a prefab points at).
		private List<AnimatorControllerParameter> m_Parameters = new List<AnimatorControllerParameter>();
		private List<StateDefinition> m_States = new List<StateDefinition>();
		private List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
		private float m_Speed = 1f;
		// Run-time state (a copy starts fresh, as a new Animator does).
		[NonSerialized]
		private Dictionary<int, float> m_Values = new Dictionary<int, float>();
		[NonSerialized]
		private Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
		[NonSerialized]
		private float m_LastClock;

		/// <summary>
		/// Stable hash of a name (CRC-32, as Unity's).
		/// </summary>
		public static int StringToHash(string name)
		{
			if (name == null)
			{
				return 0;
			}
			uint crc = 0xFFFFFFFFu;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
			for (int i = 0; i < bytes.Length; ++i)
			{
				crc ^= bytes[i];
				for (int bit = 0; bit < 8; ++bit)
				{
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		// ---- host-facing setup (not in Unity) ----

		/// <summary>
		/// Declares a parameter, as the animator controller would. Its value starts at the
		/// parameter's default (0 / false unless changed on the returned object). Declaring a name
		/// again replaces the earlier declaration.
		/// </summary>
		public AnimatorControllerParameter AddParameter(string name, AnimatorControllerParameterType type)
		{
			AnimatorControllerParameter parameter = new AnimatorControllerParameter();
			parameter.name = name;
			parameter.type = type;
			m_Parameters.RemoveAll(p => p.name == name);
			m_Parameters.Add(parameter);
			m_Values.Remove(parameter.nameHash);
			return parameter;
		}

		/// <summary>
		/// Declares a state's clip length in seconds and whether it loops. States not declared play
		/// with a length of 1 s, not looping.
		/// </summary>
		public void AddState(string stateName, float length, bool loop)
		{
			StateDefinition state = new StateDefinition();
			state.name = stateName;
			state.length = length;
			state.loop = loop;
			m_States.RemoveAll(s => s.name == stateName);
			m_States.Add(state);
		}

		/// <summary>
		/// Adds a behaviour that gets the state exits and enters.
		/// </summary>
		public void AddStateMachineBehaviour(StateMachineBehaviour behaviour)
		{
			if (behaviour != null && !m_Behaviours.Contains(behaviour))
			{
				m_Behaviours.Add(behaviour);
			}
		}

		// ---- Unity API ----

		public AnimatorControllerParameter[] parameters
		{
			get { return m_Parameters.ToArray(); }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		private AnimatorControllerParameter FindParameter(int hash)
		{
			for (int i = 0; i < m_Parameters.Count; ++i)
			{
				if (m_Parameters[i].nameHash == hash)
				{
					return m_Parameters[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Stores the value of a declared parameter of a matching type; otherwise warns, as Unity
		/// does, and changes nothing.
		/// </summary>
		private void SetValue(int hash, float value, AnimatorControllerParameterType type, AnimatorControllerParameterType otherType)
		{
			AnimatorControllerParameter parameter = FindParameter(hash);
			if (parameter == null)
			{
				Debug.LogWarning("Parameter with hash " + hash + " does not exist.");
				return;
			}
			if (parameter.type != type && parameter.type != otherType)
			{
				Debug.LogWarning("Parameter '" + parameter.name + "' is not of type " + type + ".");
				return;
			}
			m_Values[hash] = value;
		}

		/// <summary>
		/// The value last set, else the declared default, else 0.
		/// </summary>
		private float GetValue(int hash)
		{
			float value;
			if (m_Values.TryGetValue(hash, out value))
			{
				return value;
			}
			AnimatorControllerParameter parameter = FindParameter(hash);
			if (parameter == null)
			{
				return 0f;
			}
			switch (parameter.type)
			{
				case AnimatorControllerParameterType.Float:
					return parameter.defaultFloat;
				case AnimatorControllerParameterType.Int:
					return parameter.defaultInt;
				default:
					return parameter.defaultBool ? 1f : 0f;
			}
		}

		public void SetFloat(string name, float value)
		{
			SetFloat(StringToHash(name), value);
		}

		public void SetFloat(int id, float value)
		{
			SetValue(id, value, AnimatorControllerParameterType.Float, AnimatorControllerParameterType.Float);
		}

		public float GetFloat(string name)
		{
			return GetFloat(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			return GetValue(id);
		}

		public void SetBool(string name, bool value)
		{
			SetBool(StringToHash(name), value);
		}

		public void SetBool(int id, bool value)
		{
			SetValue(id, value ? 1f : 0f, AnimatorControllerParameterType.Bool, AnimatorControllerParameterType.Trigger);
		}

		/// <summary>
		/// A bool's value, or whether a trigger is set.
		/// </summary>
		public bool GetBool(string name)
		{
			return GetBool(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			return GetValue(id) != 0f;
		}

		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			SetValue(id, 1f, AnimatorControllerParameterType.Trigger, AnimatorControllerParameterType.Trigger);
		}

		public void ResetTrigger(string name)
		{
			ResetTrigger(StringToHash(name));
		}

		public void ResetTrigger(int id)
		{
			SetValue(id, 0f, AnimatorControllerParameterType.Trigger, AnimatorControllerParameterType.Trigger);
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		/// <summary>
		/// Asks for the state on the layer (-1: the base layer), starting at normalizedTime (or at 0
		/// when it is not given); the animator's update switches to it. The last call before the update wins.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			LayerState state = GetLayer(layer < 0 ? 0 : layer);
			state.pendingName = stateName;
			state.pendingTime = normalizedTime;
		}

		public void Play(int stateNameHash)
		{
			Play(stateNameHash, -1, float.NegativeInfinity);
		}

		/// <summary>
		/// Plays the state with this short-name or full-path hash, if AddState declared it.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			foreach (StateDefinition definition in m_States)
			{
				if (StringToHash(definition.name) == stateNameHash || StringToHash(kBaseLayerName + "." + definition.name) == stateNameHash)
				{
					Play(definition.name, layer, normalizedTime);
					return;
				}
			}
			Debug.LogWarning("Animator.Play: state " + stateNameHash + " could not be found.");
		}

		/// <summary>
		/// The state the layer is in (an empty state before the first switch).
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return MakeInfo(GetLayer(layerIndex));
		}

		private void OnEnable()
		{
			s_Enabled.Add(this);
		}

		private void OnDisable()
		{
			s_Enabled.Remove(this);
		}

		/// <summary>
		/// The animators' part of the frame (EngineLoop calls it after Update and the coroutines).
		/// </summary>
		internal static void UpdateAnimators()
		{
			foreach (Animator animator in s_Enabled.ToArray())
			{
				if (animator.isActiveAndEnabled)
				{
					animator.SwitchStates();
					animator.gameObject.SendMessage("OnAnimatorMove", null, SendMessageOptions.DontRequireReceiver);
					animator.SwitchStates();
				}
			}
		}

		/// <summary>
		/// Switches each layer to the state Play asked for. Behaviours get OnStateExit for the old
		/// state, then OnStateEnter.
		/// </summary>
		private void SwitchStates()
		{
			Advance();
			foreach (KeyValuePair<int, LayerState> layer in new List<KeyValuePair<int, LayerState>>(m_Layers))
			{
				LayerState state = layer.Value;
				if (state.pendingName == null)
				{
					continue;
				}
				string stateName = state.pendingName;
				float normalizedTime = state.pendingTime;
				state.pendingName = null;
				StateDefinition definition = m_States.Find(s => s.name == stateName);
				bool hadState = state.playing;
				AnimatorStateInfo oldInfo = MakeInfo(state);

				state.playing = true;
				state.name = stateName;
				state.shortNameHash = StringToHash(stateName);
				state.fullPathHash = StringToHash(kBaseLayerName + "." + stateName);
				state.length = definition != null ? definition.length : kDefaultStateLength;
				state.loop = definition != null && definition.loop;
				state.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;

				StateMachineBehaviour[] behaviours = m_Behaviours.ToArray();
				if (hadState)
				{
					for (int i = 0; i < behaviours.Length; ++i)
					{
						behaviours[i].OnStateExit(this, oldInfo, layer.Key);
					}
				}
				AnimatorStateInfo newInfo = MakeInfo(state);
				for (int i = 0; i < behaviours.Length; ++i)
				{
					behaviours[i].OnStateEnter(this, newInfo, layer.Key);
				}
			}
		}

		private LayerState GetLayer(int layerIndex)
		{
			LayerState state;
			if (!m_Layers.TryGetValue(layerIndex, out state))
			{
				state = new LayerState();
				m_Layers[layerIndex] = state;
			}
			return state;
		}

		private AnimatorStateInfo MakeInfo(LayerState state)
		{
			return new AnimatorStateInfo(state.fullPathHash, state.shortNameHash, state.normalizedTime, state.loop);
		}

		/// <summary>
		/// Moves the playing states on by the scaled time passed since the last call, while the
		/// animator is active and enabled.
		/// </summary>
		private void Advance()
		{
			float now = Time.time;
			float delta = now - m_LastClock;
			m_LastClock = now;
			if (delta <= 0f || !isActiveAndEnabled)
			{
				return;
			}
			foreach (LayerState state in m_Layers.Values)
			{
				if (state.playing && state.length > 0f)
				{
					state.normalizedTime += delta * m_Speed / state.length;
				}
			}
		}
	}
}
