namespace ObmeRix.Develop
{
	/// <summary>
	/// The developer windows; each XDevelopGUI names itself with one of these, and the value is
	/// its window id.
	/// </summary>
	public enum DevelopGUINames
	{
		Player = 1,
		Stage = 2,
		Stat = 3,
		Character = 4,
		Core = 5,
		Gear = 6,
		Drone = 7,
	}
}
