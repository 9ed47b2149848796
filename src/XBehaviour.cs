using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	/// <summary>
	/// Base behaviour of the game. The engine messages are turned into overridable steps:
	/// Awake runs OnInit; OnEnable runs RegisterGlobalEvent, then OnEnabled; Start runs OnStart,
	/// then sets isStarted; OnDisable runs UnregisterGlobalEvent, then OnDisabled; OnDestroy runs
	/// OnRelease. So on the first activation the order is OnInit, RegisterGlobalEvent, OnEnabled,
	/// OnStart, and global events are only listened to while the component is enabled.
	/// A subclass that declares its own Awake, OnEnable, Start, OnDisable or OnDestroy hides the
	/// matching message here, and the steps above do not run for it.
	/// </summary>
	public class XBehaviour : MonoBehaviour
	{
		#region Engine messages

		private void Awake()
		{
			OnInit();
		}

		private void OnEnable()
		{
			RegisterGlobalEvent();
			OnEnabled();
		}

		private void Start()
		{
			OnStart();
			isStarted = true;
		}

		private void OnDisable()
		{
			UnregisterGlobalEvent();
			OnDisabled();
		}

		private void OnDestroy()
		{
			OnRelease();
		}

		#endregion

		#region Steps

		/// <summary>
		/// True once OnStart has returned; stays true through later disables.
		/// </summary>
		protected bool isStarted { get; private set; }

		protected virtual void OnInit()
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnEnabled()
		{
		}

		protected virtual void OnDisabled()
		{
		}

		protected virtual void OnRelease()
		{
		}

		/// <summary>
		/// Every GlobalEvent registered here must be unregistered in UnregisterGlobalEvent under
		/// the same conditions.
		/// </summary>
		protected virtual void RegisterGlobalEvent()
		{
		}

		protected virtual void UnregisterGlobalEvent()
		{
		}

		/// <summary>
		/// Reads the component's table data. Not called by the engine messages: the owner calls
		/// it once the data it depends on is ready (Character.OnStart, PassiveSystem, GearSystem).
		/// </summary>
		public virtual void LoadData()
		{
		}

		#endregion

		#region Transform and GameObject

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Vector3 localScale
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return transform.lossyScale; }
		}

		/// <summary>
		/// Null when this object has a plain Transform.
		/// </summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public bool ActiveSelf
		{
			get { return gameObject.activeSelf; }
		}

		public bool ActiveInHierarchy
		{
			get { return gameObject.activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			gameObject.SetActive(value);
		}

		public string GetHierarchyPath()
		{
			return ComponentEx.GetHierarchyPath(this);
		}

		public T FindFirstParentCompnent<T>() where T : Component
		{
			return ComponentEx.FindFirstParentCompnent<T>(this);
		}

		#endregion

		#region Punch

		/// <summary>
		/// The punch tweens (TweenEx presets) of this component. A new punch first completes the
		/// running one, which puts the scale or position back to its rest value, so a punch never
		/// starts from the middle of another.
		/// </summary>
		private Tweener m_punchScaleTweener;
		private Tweener m_punchPositionTweener;

		public virtual void PunchScale1Rewind()
		{
			PunchScale1RewindWithCustomTarget(transform);
		}

		public void PunchScale2Rewind()
		{
			CompletePunchScale();
			m_punchScaleTweener = transform.PunchScale2Rewind(transform.localScale);
		}

		public void PunchScaleShort1Rewind()
		{
			CompletePunchScale();
			m_punchScaleTweener = transform.PunchScaleShort1Rewind(transform.localScale);
		}

		public void PunchPosition1Rewind()
		{
			if (m_punchPositionTweener != null)
			{
				m_punchPositionTweener.Kill(true);
			}
			m_punchPositionTweener = transform.PunchPosition1Rewind(transform.localPosition, null);
		}

		/// <summary>
		/// PunchScale1Rewind on another transform than this component's own, e.g. a child.
		/// </summary>
		protected void PunchScale1RewindWithCustomTarget(Transform target)
		{
			CompletePunchScale();
			m_punchScaleTweener = target.PunchScale1Rewind(target.localScale);
		}

		private void CompletePunchScale()
		{
			if (m_punchScaleTweener != null)
			{
				m_punchScaleTweener.Kill(true);
				m_punchScaleTweener = null;
			}
		}

		#endregion

		#region Coroutine

		/// <summary>
		/// Runs the action after frameCount frames. Like every coroutine, it stops when the
		/// object is deactivated.
		/// </summary>
		public Coroutine CoroutineNextFrame(UnityAction action, int frameCount = 1)
		{
			return StartCoroutine(CoroutineEx.NextFrame(action, frameCount));
		}

		/// <summary>
		/// Runs the action after the given seconds of scaled time.
		/// </summary>
		public Coroutine CoroutineNextTimer(float time, UnityAction action)
		{
			return StartCoroutine(CoroutineEx.NextTimer(time, action));
		}

		/// <summary>
		/// Runs the action after the given seconds of real time, so it also runs while timeScale is 0.
		/// </summary>
		public Coroutine CoroutineNextRealTimer(float time, UnityAction action)
		{
			return StartCoroutine(CoroutineEx.NextRealTimer(time, action));
		}

		#endregion
	}
}
