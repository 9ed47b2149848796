using System;
using UnityEngine;

namespace ObmeRix
{
	/// <summary> 공격 판정 타입 </summary>
	public enum AttackHitTypes
	{
		/// <summary> 없음 </summary>
		None,

		/// <summary> 단일 히트 </summary>
		Single,

		/// <summary> 지속 히트 </summary>
		Continuous,

		/// <summary> 충돌 시 공격 </summary>
		Collision,
	}
}
