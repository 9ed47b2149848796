// Stand-in for Unity's player loop (UnityEngine): the host calls EngineLoop.Frame() once per frame. A frame advances Time
// by FrameDelta, runs the fixed steps that fit (FixedUpdate, Physics2D.Simulate, WaitForFixedUpdate coroutines), Start
// for new behaviours, Update, coroutines, Start for the behaviours made meanwhile (as Unity starts an object made in
// Update before that frame's LateUpdate), the animators' update, LateUpdate, one OnGUI pass, WaitForEndOfFrame
// coroutines, then the deferred Destroys and a pending scene load. It also keeps the scene's objects and sends the
// lifecycle messages. Behaviours get Start, Update, FixedUpdate and LateUpdate in the project's script execution order
// (SetExecutionOrder, the host's part as the project settings are; default 0), then in creation order.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		struct PendingDestroy
		{
			public Object target;
			public double time;
		}

		const float k_DefaultFrameDelta = 1f / 60f;

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<Component> s_Updated = new List<Component>();
		static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
		static readonly Dictionary<Type, int> s_ExecutionOrders = new Dictionary<Type, int>();
		static bool s_InFrame;
		static bool s_QuitSent;
		static bool s_NeedsCompact;

		// Length of one frame in seconds (unscaled). Default 1/60.
		public static float FrameDelta = k_DefaultFrameDelta;

		// Set by Application.Quit(); the host stops calling Frame() when it sees it.
		public static bool QuitRequested;

		// Runs one frame.
		public static void Frame()
		{
			if (s_InFrame)
				throw new InvalidOperationException("EngineLoop.Frame() cannot run inside a frame.");
			s_InFrame = true;
			try
			{
				ProcessDestroys();
				SceneManager.ProcessPendingLoad();

				float delta = FrameDelta;
				Time.s_FrameCount++;
				Time.s_UnscaledDeltaTime = delta;
				Time.s_UnscaledTime += delta;
				Time.s_RealTime += delta;
				Time.s_DeltaTime = delta * Time.timeScale;
				Time.s_Time += Time.s_DeltaTime;

				CallStarts();
				float fixedDelta = Time.fixedDeltaTime;
				if (fixedDelta > 0f)
				{
					while (Time.s_FixedTime + fixedDelta <= Time.s_Time + 1e-6)
					{
						Time.s_FixedTime += fixedDelta;
						Time.s_InFixedStep = true;
						try
						{
							CallFrameMessage(m => m.FixedUpdate);
							Physics2D.Simulate(fixedDelta);
							Coroutine.RunPhase(Coroutine.Phase.FixedUpdate);
						}
						finally
						{
							Time.s_InFixedStep = false;
						}
					}
				}
				CallStarts();
				CallFrameMessage(m => m.Update);
				Coroutine.RunPhase(Coroutine.Phase.Update);
				CallStarts();
				Animator.UpdateAnimators();
				CallFrameMessage(m => m.LateUpdate);
				GUILayout.BeginPass();
				CallFrameMessage(m => m.OnGUI);
				GUILayout.EndPass();
				Coroutine.RunPhase(Coroutine.Phase.EndOfFrame);

				ProcessDestroys();
				SceneManager.ProcessPendingLoad();
				if (QuitRequested && !s_QuitSent)
				{
					s_QuitSent = true;
					SendApplicationQuit();
				}
				Compact();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		// Destroys every object of the scene (DontDestroyOnLoad ones too), stops coroutines, and resets Time, Input,
		// the active scene, FrameDelta and QuitRequested; asset files are read again on their next load. For tests.
		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					DestroyNow(go);
			}
			Coroutine.StopAllEverywhere();
			s_GameObjects.Clear();
			s_Updated.Clear();
			s_PendingDestroys.Clear();
			s_QuitSent = false;
			s_NeedsCompact = false;
			QuitRequested = false;
			FrameDelta = k_DefaultFrameDelta;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			Resources.ForgetLoaded();
		}

		internal static void RegisterGameObject(GameObject go)
		{
			s_GameObjects.Add(go);
		}

		internal static void RegisterComponent(Component component)
		{
			if (!Messages.For(component.GetType()).HasFrameMessages)
				return;
			int order = ExecutionOrderOf(component);
			int i = s_Updated.Count;
			while (i > 0 && ExecutionOrderOf(s_Updated[i - 1]) > order)
				i--;
			s_Updated.Insert(i, component);
		}

		// The script execution order of the project settings: a script of a lower order gets its messages first.
		public static void SetExecutionOrder(Type type, int order)
		{
			s_ExecutionOrders[type] = order;
			List<Component> sorted = new List<Component>(s_Updated);
			s_Updated.Clear();
			foreach (Component c in sorted)
				RegisterComponent(c);
		}

		static int ExecutionOrderOf(Component c)
		{
			int order;
			return s_ExecutionOrders.TryGetValue(c.GetType(), out order) ? order : 0;
		}

		// Takes a GameObject tree out of the scene: it becomes an asset (a prefab) and gets no more messages
		// (OnDisable if it was active).
		internal static void MakeAsset(GameObject go)
		{
			bool wasActive = go.activeInHierarchy;
			MarkAsset(go);
			if (wasActive)
				Deactivate(go);
		}

		static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_GameObjects.Remove(go);
			foreach (Component c in go.m_Components)
				s_Updated.Remove(c);
			foreach (Transform child in go.m_Transform.m_Children)
				MarkAsset(child.m_GameObject);
		}

		// Objects of that type on active GameObjects of the scene, in creation order.
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		// Awake (once) then OnEnable, for a component added to an active GameObject.
		internal static void AwakeAndEnable(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Messages.Call(c, Messages.For(c.GetType()).Awake, null);
			}
			UpdateEnabledState(c);
		}

		// Sends OnEnable or OnDisable when the component's "awake, enabled and active in hierarchy" state changed.
		internal static void UpdateEnabledState(Component c)
		{
			bool enabled = c.m_Awoken && !c.m_Destroyed && c.m_GameObject != null && c.m_GameObject.activeInHierarchy && c.IsEnabledSelf;
			if (enabled == c.m_EnableNotified)
				return;
			c.m_EnableNotified = enabled;
			Messages messages = Messages.For(c.GetType());
			Messages.Call(c, enabled ? messages.OnEnable : messages.OnDisable, null);
		}

		// The GameObject became active or inactive in the hierarchy: Awake/OnEnable or OnDisable down the tree;
		// deactivation stops the coroutines there.
		internal static void HierarchyActiveChanged(GameObject go)
		{
			if (go.activeInHierarchy)
				Activate(go);
			else
				Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (!c.m_Destroyed && c.m_GameObject == go)
					AwakeAndEnable(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.activeInHierarchy)
					Activate(child.m_GameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				UpdateEnabledState(c);
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null && !go.activeInHierarchy)
					Coroutine.StopAll(behaviour);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
					Deactivate(child.m_GameObject);
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			PendingDestroy pending;
			pending.target = obj;
			pending.time = Time.s_Time + (delay > 0f ? delay : 0f);
			s_PendingDestroys.Add(pending);
		}

		static void ProcessDestroys()
		{
			while (s_PendingDestroys.Count > 0)
			{
				List<Object> due = new List<Object>();
				for (int i = s_PendingDestroys.Count - 1; i >= 0; i--)
				{
					PendingDestroy pending = s_PendingDestroys[i];
					if (pending.target.m_Destroyed || pending.time <= Time.s_Time)
					{
						s_PendingDestroys.RemoveAt(i);
						if (!pending.target.m_Destroyed)
							due.Insert(0, pending.target);
					}
				}
				if (due.Count == 0)
					return;
				foreach (Object obj in due)
					DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed || obj.m_Destroying)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				c.m_Destroying = true;
				if (c.m_EnableNotified)
				{
					c.m_EnableNotified = false;
					Messages.Call(c, Messages.For(c.GetType()).OnDisable, null);
				}
				if (c.m_Awoken)
					Messages.Call(c, Messages.For(c.GetType()).OnDestroy, null);
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null)
					Coroutine.StopAll(behaviour);
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				s_NeedsCompact = true;
				return;
			}
			obj.m_Destroying = true;
			if (obj is ScriptableObject)
			{
				Messages messages = Messages.For(obj.GetType());
				Messages.Call(obj, messages.OnDisable, null);
				Messages.Call(obj, messages.OnDestroy, null);
			}
			obj.m_Destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, tree);
		}

		// OnDisable for the enabled components of the tree, then OnDestroy for the awoken ones; then it is gone.
		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				go.m_Destroying = true;
				foreach (Component c in go.m_Components)
					c.m_Destroying = true;
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_EnableNotified)
					{
						c.m_EnableNotified = false;
						Messages.Call(c, Messages.For(c.GetType()).OnDisable, null);
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Awoken)
						Messages.Call(c, Messages.For(c.GetType()).OnDestroy, null);
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null)
						Coroutine.StopAll(behaviour);
				}
			}
			root.m_Transform.SetParentRaw(null);
			foreach (GameObject go in tree)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_NeedsCompact = true;
		}

		static void Compact()
		{
			if (!s_NeedsCompact)
				return;
			s_NeedsCompact = false;
			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			s_Updated.RemoveAll(c => c.m_Destroyed);
		}

		static bool IsActiveAndEnabled(Component c)
		{
			return !c.m_Destroyed && c.m_GameObject.activeInHierarchy && c.IsEnabledSelf;
		}

		static void CallStarts()
		{
			foreach (Component c in s_Updated.ToArray())
			{
				if (!c.m_Started && c.m_Awoken && IsActiveAndEnabled(c))
				{
					c.m_Started = true;
					Messages.Call(c, Messages.For(c.GetType()).Start, null);
				}
			}
		}

		// Update, FixedUpdate or LateUpdate: only for started, enabled components on active objects.
		static void CallFrameMessage(Func<Messages, MethodInfo> message)
		{
			foreach (Component c in s_Updated.ToArray())
			{
				if (!c.m_Started || !IsActiveAndEnabled(c))
					continue;
				MethodInfo method = message(Messages.For(c.GetType()));
				if (method != null)
					Messages.Call(c, method, null);
			}
		}

		static void SendApplicationQuit()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && c.m_Awoken)
						Messages.Call(c, Messages.For(c.GetType()).OnApplicationQuit, null);
				}
			}
		}

		// Root objects of the scene (not the DontDestroyOnLoad ones) go away before a scene load.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			}
			Compact();
		}
	}
}
