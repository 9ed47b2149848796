using UnityEngine;

namespace ObmeRix
{
	/// <summary> 오디오 그룹 종류 </summary>
	public enum AudioTypes
	{
		/// <summary>
		/// Music is 0, SFX 1 and Master 2.
		/// </summary>
		Music,

		/// <summary> 효과음 </summary>
		SFX,
		Master
	}
}
