using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// Raised with the state's info when an Animator state is entered; the counterpart of
	/// OnExitAnimationState in XAnimator.cs.
	/// </summary>
	public class OnEnterAnimationState : UnityEngine.Events.UnityEvent<AnimatorStateInfo> { }
}
