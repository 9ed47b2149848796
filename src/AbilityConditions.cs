/*
 * Lists ability conditions: None is zero, Whatever one, later members count upward.
 */
using UnityEngine;

namespace ObmeRix
{
	public enum AbilityConditions
	{
		None = 0,
		Whatever = 1,
		IsGround,
		IsAir,
		IsSameGround,
	}
}
