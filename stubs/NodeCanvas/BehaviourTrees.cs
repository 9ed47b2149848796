// Small working replacement for NodeCanvas's behaviour trees (NodeCanvas.BehaviourTrees: BehaviourTree,
// BehaviourTreeOwner, and the nodes Sequencer, Selector, ActionNode, ConditionNode; a composite may be dynamic). Tree
// graphs are editor assets and are not read: a tree is put together in code from the project's own tasks, for example
//     owner.behaviour = new BehaviourTree(new Selector(
//         new Sequencer(new ConditionNode(new CheckTargetAlive()), new ActionNode(new ActionAttackToTarget())),
//         new ActionNode(new ActionPatrol())));
// and BehaviourTreeOwner ticks it once a frame (Update) while it runs; the tasks get their agent from the owner's
// GameObject. As in NodeCanvas, the tree is an asset (a ScriptableObject, so the owners of a prefab's clones all
// refer to it) and each owner runs an instance of its own, made when it first starts (nodes and tasks copied).
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	public abstract class BTNode
	{
		public Status status { get; private set; }

		internal Status Tick(Component runner)
		{
			status = OnExecute(runner);
			return status;
		}

		protected abstract Status OnExecute(Component runner);

		/// <summary>Forgets progress and interrupts running actions below this node.</summary>
		internal abstract void Reset();

		/// <summary>A copy of this node with copies of the nodes and tasks below it.</summary>
		internal abstract BTNode Clone();
	}

	public abstract class BTComposite : BTNode
	{
		public readonly List<BTNode> children = new List<BTNode>();
		protected int m_current;

		/// <summary>
		/// Checks the children before the one left running again on every tick: when one of them no longer lets the
		/// run go on, the running child is interrupted (an action that never ends is left this way).
		/// </summary>
		public bool dynamic;

		protected BTComposite(BTNode[] children)
		{
			this.children.AddRange(children);
		}

		protected BTNode[] CloneChildren()
		{
			BTNode[] copies = new BTNode[children.Count];
			for (int i = 0; i < copies.Length; i++)
			{
				copies[i] = children[i].Clone();
			}
			return copies;
		}

		internal override void Reset()
		{
			m_current = 0;
			for (int i = 0; i < children.Count; i++)
			{
				children[i].Reset();
			}
		}

		/// <summary>Runs the children from the one left running: stops at the first that returns stopOn.</summary>
		protected Status Run(Component runner, Status stopOn, Status whenAllPass)
		{
			int running = m_current;
			if (dynamic)
			{
				m_current = 0;
			}
			for (; m_current < children.Count; m_current++)
			{
				Status childStatus = children[m_current].Tick(runner);
				if (m_current < running && childStatus != whenAllPass)
				{
					children[running].Reset();
					running = 0;
				}
				if (childStatus == Status.Running)
				{
					return Status.Running;
				}
				if (childStatus == stopOn)
				{
					m_current = 0;
					return stopOn;
				}
			}
			m_current = 0;
			return whenAllPass;
		}
	}

	/// <summary>Runs its children in order until one fails (Failure); Success when all succeed.</summary>
	public class Sequencer : BTComposite
	{
		public Sequencer(params BTNode[] children) : base(children)
		{
		}

		protected override Status OnExecute(Component runner)
		{
			return Run(runner, Status.Failure, Status.Success);
		}

		internal override BTNode Clone()
		{
			Sequencer copy = new Sequencer(CloneChildren());
			copy.dynamic = dynamic;
			return copy;
		}
	}

	/// <summary>Runs its children in order until one succeeds (Success); Failure when all fail.</summary>
	public class Selector : BTComposite
	{
		public Selector(params BTNode[] children) : base(children)
		{
		}

		protected override Status OnExecute(Component runner)
		{
			return Run(runner, Status.Success, Status.Failure);
		}

		internal override BTNode Clone()
		{
			Selector copy = new Selector(CloneChildren());
			copy.dynamic = dynamic;
			return copy;
		}
	}

	/// <summary>Runs an action task: Running until the task calls EndAction.</summary>
	public class ActionNode : BTNode
	{
		public ActionTask action;

		public ActionNode(ActionTask action)
		{
			this.action = action;
		}

		protected override Status OnExecute(Component runner)
		{
			return action.ExecuteAction(runner);
		}

		internal override void Reset()
		{
			action.Interrupt();
		}

		internal override BTNode Clone()
		{
			return new ActionNode((ActionTask)action.Clone());
		}
	}

	/// <summary>Checks a condition task: Success or Failure.</summary>
	public class ConditionNode : BTNode
	{
		public ConditionTask condition;

		public ConditionNode(ConditionTask condition)
		{
			this.condition = condition;
		}

		protected override Status OnExecute(Component runner)
		{
			return condition.CheckCondition(runner) ? Status.Success : Status.Failure;
		}

		internal override void Reset()
		{
		}

		internal override BTNode Clone()
		{
			return new ConditionNode((ConditionTask)condition.Clone());
		}
	}

	public class BehaviourTree : ScriptableObject
	{
		public BTNode primeNode;

		/// <summary>Starts over after the root ends; otherwise the owner stops once the root returns Success or Failure.</summary>
		public bool repeat = true;

		public BehaviourTree(BTNode primeNode)
		{
			this.primeNode = primeNode;
		}

		internal Status Tick(Component runner)
		{
			return primeNode.Tick(runner);
		}

		internal void Reset()
		{
			primeNode.Reset();
		}

		/// <summary>The instance an owner runs: the same tree with nodes and tasks of its own.</summary>
		internal BehaviourTree Instantiate()
		{
			BehaviourTree instance = new BehaviourTree(primeNode.Clone());
			instance.repeat = repeat;
			instance.name = name;
			return instance;
		}
	}

	/// <summary>Runs its behaviour tree: started when enabled, stopped when disabled, ticked each frame while running.</summary>
	public class BehaviourTreeOwner : MonoBehaviour
	{
		/// <summary>The tree asset; the owner runs its own instance of it.</summary>
		public BehaviourTree behaviour;

		// Not serialized: a clone of the owner makes its own instance.
		private BehaviourTree m_instance;
		private BehaviourTree m_instanceOf;

		public bool isRunning { get; private set; }

		public void StartBehaviour()
		{
			if (behaviour != null && !isRunning)
			{
				if (m_instance == null || m_instanceOf != behaviour)
				{
					m_instance = behaviour.Instantiate();
					m_instanceOf = behaviour;
				}
				isRunning = true;
			}
		}

		public void StopBehaviour()
		{
			if (isRunning)
			{
				isRunning = false;
				m_instance.Reset();
			}
		}

		public void RestartBehaviour()
		{
			StopBehaviour();
			StartBehaviour();
		}

		private void OnEnable()
		{
			StartBehaviour();
		}

		private void OnDisable()
		{
			StopBehaviour();
		}

		private void Update()
		{
			if (!isRunning)
			{
				return;
			}

			Status status = m_instance.Tick(this);
			if (status != Status.Running && !m_instance.repeat)
			{
				isRunning = false;
			}
		}
	}
}
