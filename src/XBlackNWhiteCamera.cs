/*
 * XCamera subclass that lets callers change its camera's background color.
 */
using UnityEngine;

namespace ObmeRix
{
	public class XBlackNWhiteCamera : XCamera
	{
		public void SetBackgroundColor(Color color)
		{
			MyCamera.backgroundColor = color;
		}
	}
}
