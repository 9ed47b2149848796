/*
 * Parameterless serializable UnityEvent that the map object animator raises when a state changes.
 */
using UnityEngine.Events;

namespace ObmeRix
{
	[System.Serializable]
	public class MapObjectAnimationEvent : UnityEvent
	{
	}
}
