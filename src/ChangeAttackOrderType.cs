using UnityEngine;

namespace ObmeRix
{
	public enum ChangeAttackOrderType
	{
		/// <summary>
		/// None is -1 so that First can be 0. An unset field therefore defaults to First, not None.
		/// NotLast and Last sit at 100 and 101, clear of Tenth at 9.
		/// </summary>
		None = -1,

		/// <summary> 첫 번째 </summary>
		First = 0,

		/// <summary> 두 번째 </summary>
		Second,

		/// <summary> 세 번째 </summary>
		Third,

		/// <summary> 네 번째 </summary>
		Fourth,

		/// <summary> 다섯 번째 </summary>
		Fifth,

		/// <summary> 여섯 번째 </summary>
		Sixth,

		/// <summary> 일곱 번째 </summary>
		Seventh,

		/// <summary> 여덟 번째 </summary>
		Eighth,

		/// <summary> 아홉 번째 </summary>
		Ninth,

		/// <summary> 열 번째 </summary>
		Tenth,

		/// <summary> 마지막이 아님 </summary>
		NotLast = 100,

		/// <summary> 마지막 </summary>
		Last,
	}
}
