/*
 * On start, registers Target with the main ProCamera as a camera target, with both weights set to
 * 1. Nothing is added when Target is null.
 */
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix
{
	public class CameraFollowTargetPro : XBehaviour
	{
		public Transform Target;

		protected override void OnStart()
		{
			base.OnStart();
			AddProCameraTarget();
		}

		public void AddProCameraTarget()
		{
			if (Target != null)
			{
				XMainCamera.Instance.MyProCamera.AddCameraTarget(Target, 1f, 1f);
			}
		}

		public void AnimationStart()
		{
		}

		public void AnimatorEnd()
		{
		}
	}
}
