// Stand-in for Unity's Cursor, CursorLockMode and CursorMode (UnityEngine): plain values (there is no window).
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1
	}

	public enum CursorMode
	{
		ForceSoftware = 1
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
