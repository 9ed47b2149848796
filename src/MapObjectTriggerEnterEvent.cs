/*
 * Parameterless serializable UnityEvent raised when a map object trigger fires.
 */
using System;

namespace ObmeRix
{
	[Serializable]
	public class MapObjectTriggerEnterEvent : UnityEngine.Events.UnityEvent
	{
	}
}
