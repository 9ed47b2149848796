/*
 * Numbers animation events so that each attack family gets its own block of ten. The tens digit
 * picks the family and the units digit picks the phase.
 */
using UnityEngine;

namespace ObmeRix
{
	/// <summary> 애니메이션 타입 </summary>
	public enum AnimationEventTypes
	{
		/// <summary> 자살 </summary>
		Suicide = -1,
		None = 0,

		Spawn = 1,
		Despawn = 2,
		Run = 3,
		Dash = 4,

		AttackReady = 5,

		/// <summary>
		/// From 10 to 60 the units digit follows one pattern: 0 attack, 1 changed attack, 2 fire, 3
		/// changed fire, 4 return fire. SubWeapon ends at 52 with its return.
		/// </summary>
		AirAttack = 10,
		ChangedAirAttack = 11,
		AirFire = 12,
		ChangedAirFire = 13,
		ReturnAirFire = 14,

		Attack = 20,
		ChangedAttack = 21,
		Fire = 22,
		ChangedFire = 23,
		ReturnFire = 24,

		ChargeAttack = 30,
		ChangedChargeAttack = 31,
		ChargeFire = 32,
		ChangedChargeFire = 33,
		ReturnChargeFire = 34,

		SkillAttack = 40,
		ChangedSkillAttack = 41,
		SkillFire = 42,
		ChangedSkillFire = 43,
		ReturnSkillFire = 44,

		SubWeapon = 50,
		ChangedSubWeapon = 51,
		ReturnSubWeaponFire = 52,

		DashAttack = 60,
		ChangedDashAttack = 61,
		DashFire = 62,
		ChangedDashFire = 63,
		ReturnDashFire = 64,

		/// <summary>
		/// Projectile blocks 70, 80 and 90 use units 1 to 6 in the same order: air, fire, charge,
		/// skill, sub weapon, dash.
		/// </summary>
		ProjectileAirFire = 71,
		ProjectileFire = 72,
		ProjectileChargeFire = 73,
		ProjectileSkillFire = 74,
		ProjectileSubWeapon = 75,
		ProjectileDashFire = 76,

		ProjectileReturnAirFire = 81,
		ProjectileReturnFire = 82,
		ProjectileReturnChargeFire = 83,
		ProjectileReturnSkillFire = 84,
		ProjectileReturnSubWeapon = 85,
		ProjectileReturnDashFire = 86,

		ProjectileCoreAirFire = 91,
		ProjectileCoreFire = 92,
		ProjectileCoreChargeFire = 93,
		ProjectileCoreSkillFire = 94,
		ProjectileCoreSubWeapon = 95,
		ProjectileCoreDashFire = 96,

		Rising = 101
	}
}
