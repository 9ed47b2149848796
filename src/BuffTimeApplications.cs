namespace ObmeRix
{
	/// <summary> 버프 갱신 방식 (버프의 지속 시간) </summary>
	public enum BuffTimeApplications
	{
		/// <summary>
		/// Ignore is 1 and Overlap 2 here, the reverse of BuffApplications, so a cast between the
		/// two swaps them.
		/// </summary>
		None,

		/// <summary> 무시 </summary>
		Ignore,

		/// <summary> 덮어쓰기 </summary>
		Overlap,

		/// <summary> 최대 </summary>
		Max,
	}
}
