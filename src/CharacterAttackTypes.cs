/*
 * Lists character attack types stored as a byte, numbered from None as zero.
 */
using UnityEngine;

namespace ObmeRix
{
	/// <summary> 캐릭터 공격 타입 </summary>
	public enum CharacterAttackTypes : byte
	{
		None,
		AirAttack,
		Attack,
		Charge,
		ChargeAttack,
		ChargeSwapAttack,
		ChargeMinAttack,
		ChargeMaxAttack,
		Skill,
		ChargeSkill,
		SubWeapon,
		DashAttack,
		ForceJumpAttack,
		DiveAttackStart,
		Parrying,
		HyperCore,
		BossAttack,
		Dying,
		/// <summary>
		/// Takes value 18, apart from the other charge entries.
		/// </summary>
		ChargeAttackRelease,
	}
}
