/*
 * Declares trail activation, deactivation, element spawn and duration conditions. Manual and
 * VelocityMagnitude have different numbers in the first two enums.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SpriteTrail
{
	public enum TrailActivationCondition
	{
		AlwaysEnabled,
		Manual,
		VelocityMagnitude
	}

	public enum TrailDeactivationCondition
	{
		Manual,
		VelocityMagnitude,
		Time
	}

	public enum TrailElementSpawnCondition
	{
		Time,

		FrameCount,

		Distance
	}

	public enum TrailElementDurationCondition
	{
		Time,
		ElementCount
	}
}
