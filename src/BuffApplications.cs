using System.Collections;
using System.Collections.Generic;

namespace ObmeRix
{
	/// <summary> 버프 적용 방식 (같은 버프들이 작동한다면) </summary>
	public enum BuffApplications
	{
		/// <summary>
		/// None is 0, and Max is 5, one past Once.
		/// </summary>
		None,

		/// <summary> 덮어쓰기 </summary>
		Overlap,

		/// <summary> 무시 </summary>
		Ignore,

		/// <summary> 중첩 </summary>
		Stack,

		/// <summary> 한번만 </summary>
		Once,

		/// <summary> 최대 </summary>
		Max,
	}
}
