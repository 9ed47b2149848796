using UnityEngine;

namespace ObmeRix
{
	/// <summary> 공격 발동 타입 </summary>
	public enum AttackEntityTypes
	{
		/// <summary> 없음 </summary>
		None,

		/// <summary> 단일 타겟 </summary>
		Target,

		/// <summary> 지역 공격 </summary>
		Area,

		/// <summary> 투사체 공격 </summary>
		Projectile,

		Operate,
		Spawn,
		/// <summary>
		/// Max is 6, the count of members above it; it stays equal to that count only while it is
		/// last.
		/// </summary>
		Max
	}
}
