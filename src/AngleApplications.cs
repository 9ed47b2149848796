using System;
using UnityEngine;

namespace ObmeRix
{
	/// <summary> 각도 적용 방식 </summary>
	public enum AngleApplications
	{
		/// <summary>
		/// Implicit values run from None at 0 to Random at 4; inserting a member shifts the ones
		/// after it.
		/// </summary>
		None,
		Add,
		Scatter,
		ScatterMax,
		Random,
	}
}
