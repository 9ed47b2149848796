// Small working replacement for NodeCanvas's tasks (NodeCanvas.Framework: Task, ActionTask, ActionTask<T>,
// ConditionTask, ConditionTask<T>, Status), written from the game's tasks. A task gets its agent from the GameObject
// of the component that runs it (GetComponent of agentType), calls OnInit whenever that agent changes (a returned
// string is an error and the task fails), then an action runs OnExecute once and OnUpdate each later tick until it
// calls EndAction, and a condition answers OnCheck. The behaviour tree that runs them is in BehaviourTrees.cs.
// Each tree instance gets its own copies of its tasks (Clone: a new task of the same type with the public and
// [SerializeField] fields copied, as NodeCanvas's serializer does when it instances a graph).
using System;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public enum Status
	{
		Failure = 0,
		Success = 1,
		Running = 2
	}

	public abstract class Task
	{
		private Component m_agent;
		private Component m_runner;

		/// <summary>The component the task works on: got from the runner's GameObject by agentType.</summary>
		public Component agent
		{
			get { return m_agent; }
		}

		/// <summary>The component type the agent must be; null takes the runner itself.</summary>
		public virtual Type agentType
		{
			get { return null; }
		}

		/// <summary>Called whenever the task gets a new agent; return an error text to fail the task, or null.</summary>
		protected virtual string OnInit()
		{
			return null;
		}

		/// <summary>A new task of this type with the serialized (public and [SerializeField]) fields of this one.</summary>
		internal Task Clone()
		{
			Task copy = (Task)Activator.CreateInstance(GetType(), true);
			for (Type type = GetType(); type != typeof(Task); type = type.BaseType)
			{
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
					| BindingFlags.DeclaredOnly);
				foreach (FieldInfo field in fields)
				{
					if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
					{
						field.SetValue(copy, field.GetValue(this));
					}
				}
			}
			return copy;
		}

		/// <summary>Resolves the agent from runner (once per runner); false when there is none or OnInit failed.</summary>
		internal bool SetAgent(Component runner)
		{
			if (runner == null)
			{
				return false;
			}

			if (ReferenceEquals(runner, m_runner) && m_agent != null)
			{
				return true;
			}

			Type type = agentType;
			Component resolved = (type == null || type.IsInstanceOfType(runner)) ? runner : runner.GetComponent(type);
			if (resolved == null)
			{
				Debug.LogError(GetType().Name + ": no " + type.Name + " on " + runner.name);
				return false;
			}

			m_runner = runner;
			m_agent = resolved;
			string error = OnInit();
			if (error != null)
			{
				Debug.LogError(GetType().Name + ": " + error);
				m_runner = null;
				m_agent = null;
				return false;
			}
			return true;
		}
	}

	public abstract class ActionTask : Task
	{
		private Status m_status = Status.Failure;

		public bool isRunning { get; private set; }

		/// <summary>Starts the action (OnExecute) or, while it runs, updates it (OnUpdate); returns its status.</summary>
		internal Status ExecuteAction(Component runner)
		{
			if (!isRunning)
			{
				if (!SetAgent(runner))
				{
					return Status.Failure;
				}
				isRunning = true;
				m_status = Status.Running;
				OnExecute();
				return m_status;
			}

			OnUpdate();
			return m_status;
		}

		/// <summary>Stops a running action from outside (tree stopped or reset); OnStop hears it.</summary>
		internal void Interrupt()
		{
			if (isRunning)
			{
				isRunning = false;
				m_status = Status.Failure;
				OnStop();
			}
		}

		public void EndAction()
		{
			EndAction(true);
		}

		public void EndAction(bool success)
		{
			if (!isRunning)
			{
				return;
			}
			isRunning = false;
			m_status = success ? Status.Success : Status.Failure;
			OnStop();
		}

		protected virtual void OnExecute()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnStop()
		{
		}
	}

	public abstract class ActionTask<T> : ActionTask where T : class
	{
		public new T agent
		{
			get { return base.agent as T; }
		}

		public override Type agentType
		{
			get { return typeof(T); }
		}
	}

	public abstract class ConditionTask : Task
	{
		internal bool CheckCondition(Component runner)
		{
			if (!SetAgent(runner))
			{
				return false;
			}
			return OnCheck();
		}

		protected virtual bool OnCheck()
		{
			return true;
		}
	}

	public abstract class ConditionTask<T> : ConditionTask where T : class
	{
		public new T agent
		{
			get { return base.agent as T; }
		}

		public override Type agentType
		{
			get { return typeof(T); }
		}
	}
}
