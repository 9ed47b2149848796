// Stand-in for Unity's Resources (UnityEngine): assets by path. The host registers assets built in code with
// Resources.Register (a GameObject registered there becomes a prefab: out of the scene, no messages). Files are read
// from Resources.RootPath: TextAssets from path.json/.txt/.bytes, ScriptableObjects from path.json (JsonUtility).
// A path loads the same asset object each time, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };

		// Folder the files are read from. Default: Resources/ beside the program.
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string Normalize(string path)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			return path;
		}

		// Host: makes an asset loadable at that path (several assets of different types may share a path).
		public static void Register(string path, Object asset)
		{
			path = Normalize(path);
			GameObject go = asset as GameObject;
			if (go != null && !go.m_IsAsset)
				EngineLoop.MakeAsset(go);
			List<Object> assets;
			if (!s_Registered.TryGetValue(path, out assets))
			{
				assets = new List<Object>();
				s_Registered[path] = assets;
			}
			assets.Add(asset);
		}

		// EngineLoop.Reset: the assets read from files are read again (the game fills them in as it runs, and the
		// references in them resolve to the assets registered by then); the registered ones stay.
		internal static void ForgetLoaded()
		{
			s_Loaded.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			List<Object> assets;
			if (s_Registered.TryGetValue(path, out assets))
			{
				foreach (Object asset in assets)
				{
					if (asset && systemTypeInstance.IsInstanceOfType(asset))
						return asset;
				}
			}
			string key = systemTypeInstance.FullName + ":" + path;
			Object loaded;
			if (s_Loaded.TryGetValue(key, out loaded) && loaded)
				return loaded;
			loaded = LoadFile(path, systemTypeInstance);
			if (loaded != null)
				s_Loaded[key] = loaded;
			return loaded;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			path = Normalize(path);
			List<T> results = new List<T>();
			foreach (KeyValuePair<string, List<Object>> entry in s_Registered)
			{
				if (path.Length > 0 && !string.Equals(entry.Key, path, StringComparison.OrdinalIgnoreCase)
					&& !entry.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
					continue;
				foreach (Object asset in entry.Value)
				{
					T typed = asset as T;
					if (typed && !results.Contains(typed))
						results.Add(typed);
				}
			}
			string folder = FindPath(path, true);
			if (folder != null)
			{
				List<string> names = new List<string>();
				foreach (string file in Directory.GetFiles(folder))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					if (!names.Contains(name))
						names.Add(name);
				}
				names.Sort(StringComparer.Ordinal);
				foreach (string name in names)
				{
					T typed = Load(path.Length > 0 ? path + "/" + name : name, typeof(T)) as T;
					if (typed && !results.Contains(typed))
						results.Add(typed);
				}
			}
			return results.ToArray();
		}

		static Object LoadFile(string path, Type type)
		{
			bool wantsText = type == typeof(TextAsset) || type == typeof(Object);
			bool wantsScriptable = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject);
			if (!wantsText && !wantsScriptable)
				return null;
			foreach (string extension in wantsScriptable ? new[] { ".json" } : s_TextExtensions)
			{
				string file = FindPath(path + extension, false);
				if (file == null)
					continue;
				Object asset;
				if (wantsScriptable)
				{
					// Awake/OnEnable after the fields are read, as for a Unity asset.
					// An asset file names its class in "m_Script"; asked for as another type, it is not that asset.
					string json = File.ReadAllText(file);
					string script = (string)Newtonsoft.Json.Linq.JObject.Parse(json)["m_Script"];
					if (script != null && script != type.Name)
						return null;
					ScriptableObject so = ScriptableObject.CreateRaw(type);
					JsonUtility.FromJsonOverwrite(json, so);
					so.name = Path.GetFileName(path);
					ScriptableObject.SendCreated(so);
					asset = so;
				}
				else
				{
					asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileName(path);
				}
				return asset;
			}
			return null;
		}

		// The file or folder under RootPath; names are matched ignoring case when the exact one is missing.
		static string FindPath(string relative, bool directory)
		{
			string current = RootPath;
			if (!Directory.Exists(current))
				return null;
			string[] parts = relative.Length > 0 ? relative.Split('/') : new string[0];
			for (int i = 0; i < parts.Length; i++)
			{
				bool last = i == parts.Length - 1;
				string exact = Path.Combine(current, parts[i]);
				bool wantDirectory = !last || directory;
				if (wantDirectory ? Directory.Exists(exact) : File.Exists(exact))
				{
					current = exact;
					continue;
				}
				string match = null;
				IEnumerable<string> candidates = wantDirectory ? Directory.EnumerateDirectories(current) : Directory.EnumerateFiles(current);
				foreach (string candidate in candidates)
				{
					if (string.Equals(Path.GetFileName(candidate), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						match = candidate;
						break;
					}
				}
				if (match == null)
					return null;
				current = match;
			}
			return current;
		}
	}
}
