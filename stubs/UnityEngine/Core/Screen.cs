// Stand-in for Unity's Screen and QualitySettings (UnityEngine): plain values (there is no window).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
