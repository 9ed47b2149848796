namespace ObmeRix
{
	/// <summary>
	/// Window frame switch for windowed mode. There is no native window to restyle here, so the
	/// requested style is only kept in IsFrameless for the host that draws the window.
	/// </summary>
	public static class BorderlessWindow
	{
		public static bool IsFrameless { get; private set; }

		public static void SetFramelessWindow()
		{
			IsFrameless = true;
		}

		public static void SetFramedWindow()
		{
			IsFrameless = false;
		}
	}
}
