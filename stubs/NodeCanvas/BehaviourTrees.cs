// Small working replacement for NodeCanvas's behaviour trees (NodeCanvas.BehaviourTrees: BehaviourTree,
// BehaviourTreeOwner, and the nodes Sequencer, Selector, ActionNode, ConditionNode). Tree graphs are editor assets and
// are not read: a tree is put together in code from the project's own tasks, for example
//     owner.behaviour = new BehaviourTree(new Selector(
//         new Sequencer(new ConditionNode(new CheckTargetAlive()), new ActionNode(new ActionAttackToTarget())),
//         new ActionNode(new ActionPatrol())));
// and BehaviourTreeOwner ticks it once a frame (Update) while it runs; the tasks get their agent from the owner's
// GameObject.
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
	}

	public abstract class BTComposite : BTNode
	{
		public readonly List<BTNode> children = new List<BTNode>();
		protected int m_current;

		protected BTComposite(BTNode[] children)
		{
			this.children.AddRange(children);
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
			for (; m_current < children.Count; m_current++)
			{
				Status childStatus = children[m_current].Tick(runner);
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
	}

	public class BehaviourTree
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
	}

	/// <summary>Runs its behaviour tree: started when enabled, stopped when disabled, ticked each frame while running.</summary>
	public class BehaviourTreeOwner : MonoBehaviour
	{
		public BehaviourTree behaviour;

		public bool isRunning { get; private set; }

		public void StartBehaviour()
		{
			if (behaviour != null && !isRunning)
			{
				isRunning = true;
			}
		}

		public void StopBehaviour()
		{
			if (isRunning)
			{
				isRunning = false;
				behaviour.Reset();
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

			Status status = behaviour.Tick(this);
			if (status != Status.Running && !behaviour.repeat)
			{
				isRunning = false;
			}
		}
	}
}
