/*
 * Hands the inspector-set duration, delay and both events to XCameraManager's black-and-white
 * camera each time Activate is called.
 */
using UnityEngine;

namespace ObmeRix
{
	public class BlackAndWhiteCameraSwitch : XBehaviour
	{
		public float BlackAndWhiteDuration;
		public float BlackAndWhiteDelayTime;
		public XEvent OnDelay;
		public XEvent OnComplete;
		public void Activate()
		{
			XCameraManager.Instance.ActivateBlackNWhiteCamera(BlackAndWhiteDuration, BlackAndWhiteDelayTime, OnDelay, OnComplete);
		}
	}
}
