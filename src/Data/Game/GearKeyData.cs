namespace ObmeRix.Data.Game
{
	/// <summary>
	/// The key of an owned gear in GameDataGear: the gear's TID. It converts to and from int, so
	/// an entry of GameDataGear.Keys is one and GameDataGear.Find takes one.
	/// </summary>
	public struct GearKeyData
	{
		public int TID;

		public GearKeyData(int tid)
		{
			TID = tid;
		}

		public static implicit operator GearKeyData(int tid)
		{
			return new GearKeyData(tid);
		}

		public static implicit operator int(GearKeyData key)
		{
			return key.TID;
		}
	}
}
