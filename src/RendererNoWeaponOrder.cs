namespace ObmeRix
{
	/// <summary>
	/// Levels of the no-weapon hide on a character renderer (NoWeaponIndex). SetNoWeapon only
	/// raises the level and ResetNoWeapon clears it only up to the given level, so a higher hide
	/// outlives a lower one. States is the hide animator states (sub weapon, parrying) put on;
	/// a hide above Buffs comes from a buff and outranks a state's own.
	/// </summary>
	public static class RendererNoWeaponOrder
	{
		public const int States = 1;
		public const int Buffs = 2;
	}
}
