/*
 * Declares the enter and exit callbacks, each receiving the Unity Animator, the state's
 * AnimatorStateInfo and the layer index.
 */
namespace ObmeRix
{
    public interface IAnimatorStateMachine
    {
        void OnAnimatorStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex);
        void OnAnimatorStateExit(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex);
    }
}
