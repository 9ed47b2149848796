using UnityEngine;

namespace ObmeRix
{
	/// <summary> 전투 종류 </summary>
	public enum BattleTypes
	{
		/// <summary>
		/// None is 0, the value an unset field holds; Boss is 3.
		/// </summary>
		None,

		/// <summary> 몬스터 섬멸 </summary>
		Annihilate,

		/// <summary> 중간 보스 </summary>
		MidBoss,

		/// <summary> 보스 </summary>
		Boss,
	}
}
