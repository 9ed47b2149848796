namespace ObmeRix
{
	/// <summary> 버프의 지속 시간 타입 </summary>
	public enum BuffTimes
	{
		/// <summary> 비어있음 </summary>
		None,

		/// <summary> 즉시 발동, 영구 지속 </summary>
		Once,

		/// <summary> 횟수 제한 </summary>
		Countable,

		/// <summary> 지속 시간 </summary>
		Duration,

		/// <summary> 반복 </summary>
		Repetitive,

		/// <summary> 반영구 </summary>
		Permanental,

		/// <summary> 조건부 </summary>
		ConditionalFV,

		/// <summary> 최대 </summary>
		Max,
	}
}
