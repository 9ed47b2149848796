/*
 * Parameterless serializable UnityEvent type that can be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	[System.Serializable]
	public class MapObjectTriggerExitEvent : UnityEvent
	{
	}
}
