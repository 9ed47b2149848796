using UnityEngine;

namespace ObmeRix
{
	/// <summary> 깜빡임 종류 </summary>
	public enum BlinkNames
	{
		/// <summary> 일반 </summary>
		None,

		/// <summary> 정예 </summary>
		Elite,

		/// <summary> 카타나 스킬 </summary>
		KatanaSkill,

		/// <summary> 카타나 연사 1타 </summary>
		KatanaRapidSlash,

		/// <summary> 카타나 연사 2타 </summary>
		KatanaRapidSlash2,
	}
}
