using UnityEngine;

namespace ObmeRix
{
	/// <summary> 전투 이벤트 종류 </summary>
	public enum BattleMissions
	{
		None,

		/// <summary> 모든 몬스터 물리치기 </summary>
		KillAllMonsters,

		/// <summary> 포트 작동시키기 </summary>
		OperatePort,

		/// <summary> 버티기 </summary>
		Survive,

		/// <summary> 수집 </summary>
		Collect,

		/// <summary>
		/// Reward is 5 and Teleport 6, so LockedDoor below is 7.
		/// </summary>
		Reward,
		Teleport,

		/// <summary> 잠긴 문 </summary>
		LockedDoor,
	}
}
