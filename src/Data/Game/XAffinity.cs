namespace ObmeRix.Data.Game
{
	/// <summary>
	/// Saved affinity with one NPC (keyed by the NPC's TID) and the affinity quest reached.
	/// </summary>
	[System.Serializable]
	public class XAffinity
	{
		public int NPC;
		public int Affinity;
		public int AffinityQuest;
	}
}
