using UnityEngine;

namespace ObmeRix
{
	/// <summary> 캐릭터 효과 종류 </summary>
	public enum CharacterFXTypes
	{
		None,
		/// <summary>
		/// Each explicit base starts a block of implicit values, so GroundSpark1 is 101 and
		/// GroundSpark2 is 102.
		/// </summary>
		Common = 100,
		GroundSpark1,
		GroundSpark2,
		/// <summary> 공통 이펙트 사운드 </summary>
		Character = 1000,
		/// <summary>
		/// Character is 1000 above, so Spawn is 1001 and Despawn 1002.
		/// </summary>
		Spawn,
		Despawn,

		#region Common Movement Sound

		/// <summary> 걸음 소리 </summary>
		Walk = 1100,
		/// <summary>
		/// Walk is 1100 above, so Run is 1101 and KnockbackGround ends the block at 1105.
		/// </summary>
		Run,
		Jump,
		Landing,

		/// <summary> 파워 착지 </summary>
		PowerLanding,

		/// <summary> 넉백 착지 </summary>
		KnockbackGround,

		#endregion Common Movement Sound

		#region Common Receive Sound

		/// <summary>
		/// The receive block runs from 1200 to ExplosionEnd at 1207.
		/// </summary>
		CharacterDamage = 1200,
		Damage,
		PowerDamage,

		/// <summary> 방어 </summary>
		Defance,

		/// <summary> 회피 </summary>
		Dodge,

		/// <summary> 사망 </summary>
		Die,

		/// <summary> 기믹 몬스터 폭발 </summary>
		ExplosionStart,
		ExplosionEnd,

		#endregion Common Receive Sound

		#region Common Ability Sound

		/// <summary>
		/// The ability block runs from 1300 to SubWeaponDamage at 1309.
		/// </summary>
		CharacterAbility = 1300,

		/// <summary> 대시 </summary>
		Dash,

		/// <summary> 대시(먼지) </summary>
		DashDust,

		/// <summary> 대시(잔상) </summary>
		DashIllusion,

		/// <summary> 벽 슬라이딩 </summary>
		WallSliding,

		/// <summary> 패리 소리 </summary>
		Parrying,

		/// <summary> 강하 공격 </summary>
		DiveJump,
		DiveAttack,

		/// <summary> 서브 웨폰 </summary>
		SubWeapon,
		SubWeaponDamage,

		#endregion Common Ability Sound

		#region Common Attack Sound

		/// <summary>
		/// The attack block runs from 1400 to Overdrive at 1409. A block that grew past 99 members
		/// would reach the next base, and C# allows two names with one value without error.
		/// </summary>
		CharacterAttack = 1400,
		AttackReady,
		AirAttack,
		Attack,
		Fire,
		FireGunFront,
		DashAttack,
		DashAttackEnd,
		Reload,
		Overdrive,
		#endregion Common Attack Sound

		#region Chainsaw Sound

		/// <summary> 체인소 기본 이펙트 사운드 </summary>
		Chainsaw = 101100,

		/// <summary> 체인소 공격 데미지 </summary>
		ChainsawAttackDamage,

		/// <summary> 체인소 파워 데미지 </summary>
		ChainsawPowerDamage,

		/// <summary> 체인소 스킬 직격 </summary>
		ChainsawSkillDamage,

		/// <summary>
		/// Chainsaw is 101100, so ChainsawAirAttack is 101104 and PiercingWave ends the block at
		/// 101116.
		/// </summary>
		ChainsawAirAttack,
		ChainsawAttack,
		ChainsawPowerAttack,
		ChainsawEnhanceAttack,
		ChainsawCharge,
		ChainsawChargeAttack,
		ChainSawChargedBuff,
		ChainsawSkill,
		Riptide,
		SpinBlade,
		ChainRake,
		TopBlade,
		PiercingWave,

		#endregion Chainsaw Sound

		#region Axe Sound

		/// <summary> 도끼 기본 이펙트 사운드 </summary>
		Axe = 101200,

		/// <summary> 도끼 공격 격중 사운드 </summary>
		AxeAttackDamage,

		/// <summary> 도끼 파워 공격 격중 사운드 </summary>
		AxePowerDamage,

		/// <summary> 도끼 스킬 격중 사운드 </summary>
		AxeSkillDamage,

		/// <summary>
		/// Axe is 101200, so AxeAirAttack is 101204 and AxeSpinDisc is 101212.
		/// </summary>
		AxeAirAttack,
		AxeAttack,
		AxePowerAttack,
		AxeCharge,
		AxeChargeAttack,
		AxeSkill,
		AxeSkillReceive,
		AxeSpinAxeDash,
		AxeSpinDisc,

		#endregion Axe Sound

		#region Gun Sound

		/// <summary> 총기 기본 이펙트 사운드 </summary>
		Gun = 101300,

		/// <summary> 총기 사격 데미지 </summary>
		GunFireDamage,
		/// <summary>
		/// Gun is 101300, so GunPowerDamage is 101302 and GunDiffusionFiring is 101310.
		/// </summary>
		GunPowerDamage,
		GunSkillDamage,
		GunAirFire,
		GunFire,
		GunPowerFire,
		GunCharge,
		GunChargeFire,
		GunSKillFire,
		GunDiffusionFiring,

		#endregion Gun Sound

		#region Blade Sound

		/// <summary> 칼 기본 이펙트 사운드 </summary>
		Blade = 101400,

		/// <summary> 칼 공중 공격 사운드 </summary>
		BladeAirAttack,

		/// <summary> 칼 공격 사운드 </summary>
		BladeAttack,

		/// <summary> 칼 파워 공격 사운드 </summary>
		BladePowerAttack,
		/// <summary>
		/// Blade is 101400, so BladeCharge is 101404.
		/// </summary>
		BladeCharge,
		BladeChargeAttack,
		BladeSkill,
		/// <summary>
		/// GetCore is 101407, which places it inside the Blade block by value.
		/// </summary>
		GetCore
		#endregion Blade Sound
	}
}
