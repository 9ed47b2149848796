// Stand-in for Unity's PlayerPrefs (UnityEngine): small key/value settings kept in PlayerPrefs.json under
// Application.persistentDataPath (written on every change).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			/// <summary>
			/// Only ints are kept here; Unity also stores floats and strings.
			/// </summary>
			public Dictionary<string, int> ints = new Dictionary<string, int>();
		}

		static Store s_Store;
		static string s_LoadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Reads the file again when the data folder changed (tests point OBMERIX_DATA_PATH elsewhere).
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (s_Store == null || s_LoadedFrom != path)
				{
					s_Store = null;
					if (File.Exists(path))
					{
						try
						{
							s_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
						}
						catch (JsonException e)
						{
							Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
						}
					}
					if (s_Store == null)
						s_Store = new Store();
					s_LoadedFrom = path;
				}
				return s_Store;
			}
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Data.ints.Remove(key))
				Save();
		}

		public static int GetInt(string key)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Data.ints[key] = value;
			// Written to disk on every change; Unity writes on Save or on quit.
			Save();
		}
	}
}
