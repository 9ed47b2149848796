using UnityEngine;

namespace ObmeRix
{
	/// <summary> 챕터 종류 </summary>
	public enum ChapterNames
	{
		None = 0,
		Chapter1 = 1,
		Chapter2,
		Chapter3,
		/// <summary>
		/// Prologue follows Chapter4 as 5, so it has the highest value even though it is named as a
		/// prologue.
		/// </summary>
		Chapter4,

		/// <summary> 프롤로그 </summary>
		Prologue,
	}
}
