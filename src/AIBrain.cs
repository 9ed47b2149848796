/*
 * Empty marker behaviour deriving from XBehaviour, with no members of its own.
 */
using DG.Tweening;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.AI;

namespace ObmeRix
{
	public class AIBrain : XBehaviour { }
}
