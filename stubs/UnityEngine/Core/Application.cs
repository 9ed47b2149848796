// Stand-in for Unity's Application (UnityEngine): data folders (persistent: env var OBMERIX_DATA_PATH, else ~/.obmerix;
// temporary cache: its cache/ subfolder), version, language, Quit (sets EngineLoop.QuitRequested), OpenURL (prints the address).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string DataRoot()
		{
			string path = Environment.GetEnvironmentVariable("OBMERIX_DATA_PATH");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obmerix");
			return path;
		}

		public static string persistentDataPath
		{
			get
			{
				string path = DataRoot();
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				// A folder of its own: the game keeps a second copy of its saves here under the same file names.
				string path = Path.Combine(DataRoot(), "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("[OpenURL] " + url);
		}
	}
}
