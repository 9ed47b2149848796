/*
 * Numbers renderer blend types: actions run 1 to 11, Electric to Corrosion 201 to 204, Rage and
 * Charge 301 and 302.
 */
using UnityEngine;

namespace ObmeRix
{
	/// <summary> 캐릭터 애니메이션 보정 타입 </summary>
	public enum CharacterRendererBlendTypes
	{
		None = 0,
		AirJump = 1,
		Dash = 2,
		PowerAttack = 3,
		ChargeAttack = 4,
		SkillAttack = 5,
		Receive = 6,
		SubWeapon = 7,
		DiveAttack = 8,
		Parrying = 9,
		Damage = 10,
		Die = 11,
		Electric = 201,
		Ignition = 202,
		Frozen = 203,
		Corrosion = 204,
		Rage = 301,
		Charge = 302,
	}
}
