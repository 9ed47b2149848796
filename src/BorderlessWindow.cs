namespace ObmeRix
{
	/// <summary>
	/// Window frame switch for windowed mode. There is no native window to restyle here, so a
	/// switch changes nothing.
	/// </summary>
	public static class BorderlessWindow
	{
		public static void SetFramelessWindow()
		{
		}

		public static void SetFramedWindow()
		{
		}
	}
}
