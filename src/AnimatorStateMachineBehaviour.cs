using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// Put on the states of an animator controller: it hands each state enter and exit of the
	/// Animator to every IAnimatorStateMachine on the Animator's GameObject (CharacterAnimator,
	/// XAnimator, GearAnimator, VFXAnimator, ...), so those components hear the state changes
	/// without deriving from StateMachineBehaviour themselves.
	/// </summary>
	public class AnimatorStateMachineBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			IAnimatorStateMachine[] receivers = animator.GetComponents<IAnimatorStateMachine>();
			for (int i = 0; i < receivers.Length; i++)
			{
				receivers[i].OnAnimatorStateEnter(animator, stateInfo, layerIndex);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			IAnimatorStateMachine[] receivers = animator.GetComponents<IAnimatorStateMachine>();
			for (int i = 0; i < receivers.Length; i++)
			{
				receivers[i].OnAnimatorStateExit(animator, stateInfo, layerIndex);
			}
		}
	}
}
