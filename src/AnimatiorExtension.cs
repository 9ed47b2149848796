using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// Sets an Animator parameter only when the controller has a parameter of that name and kind,
	/// so one call can serve animators with different parameter sets. Each returns whether the
	/// parameter was found and set.
	/// </summary>
	public static class AnimatiorExtension
	{
		public static bool UpdateAnimatorTriggerIfExists(this Animator animator, string name)
		{
			if (!HasParameter(animator, name, AnimatorControllerParameterType.Trigger))
			{
				return false;
			}

			animator.SetTrigger(name);
			return true;
		}

		public static bool UpdateAnimatorFloatIfExists(this Animator animator, string name, float value)
		{
			if (!HasParameter(animator, name, AnimatorControllerParameterType.Float))
			{
				return false;
			}

			animator.SetFloat(name, value);
			return true;
		}

		public static bool UpdateAnimatorBoolIfExists(this Animator animator, string name, bool value)
		{
			if (!HasParameter(animator, name, AnimatorControllerParameterType.Bool))
			{
				return false;
			}

			animator.SetBool(name, value);
			return true;
		}

		private static bool HasParameter(Animator animator, string name, AnimatorControllerParameterType type)
		{
			if (animator == null || string.IsNullOrEmpty(name))
			{
				return false;
			}

			AnimatorControllerParameter[] parameters = animator.parameters;
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].type == type && parameters[i].name == name)
				{
					return true;
				}
			}

			return false;
		}
	}
}
