/*
 * Subclass of AttackSystem that adds nothing and keeps all base behaviour.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class DroneCharacterAttackSystem : AttackSystem
	{
	}
}
