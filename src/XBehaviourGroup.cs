/*
 * Holds an inspector-assigned array of XBehaviour references and has no logic of its own.
 */
using UnityEngine;

namespace ObmeRix
{
	public class XBehaviourGroup : MonoBehaviour
	{
		public XBehaviour[] behaiours;
	}
}
