/*
 * Holds a buff's animation name, one parameter with value and default, and speed.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
	[Serializable]
	public struct BuffAnimation
	{
		public string AnimationName;
		public string ParameterName;
		public float ParameterValue;
		public float ParameterDefaultValue;
		public float Speed;
	}
}
