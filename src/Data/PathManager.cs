using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ObmeRix.Data
{
	/// <summary>
	/// Resources paths (relative to the Resources folder, '/' separated, no extension) of the
	/// game's files, found by looking at the files under Resources.RootPath.
	/// </summary>
	public static class PathManager
	{
		/// <summary>
		/// The folder under Resources that holds the asset files AssetManager loads.
		/// </summary>
		private const string kAssetFolder = "Assets";

		private static readonly string[] kImageExtensions = { ".png", ".jpg", ".jpeg" };

		private static Dictionary<string, string> s_imagePaths;
		private static string s_imageRootPath;

		/// <summary>
		/// Every *.json file under Resources/Assets, sorted by path (ordinal), e.g.
		/// "Assets/Audio/AudioAsset". Empty when the folder does not exist.
		/// </summary>
		public static string[] FindAllAssetPath()
		{
			string folder = Path.Combine(Resources.RootPath, kAssetFolder);
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}

			List<string> paths = new List<string>();
			foreach (string file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories))
			{
				paths.Add(ToResourcesPath(file));
			}

			paths.Sort(string.CompareOrdinal);
			return paths.ToArray();
		}

		/// <summary>
		/// The path of the image file (png, jpg) named fileName anywhere under Resources, the name
		/// compared without extension and case; null when there is none. The folder is read once
		/// per Resources.RootPath.
		/// </summary>
		public static string FindImagePath(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return null;
			}

			if (s_imagePaths == null || s_imageRootPath != Resources.RootPath)
			{
				s_imagePaths = LoadImagePaths(Resources.RootPath);
				s_imageRootPath = Resources.RootPath;
			}

			string path;
			return s_imagePaths.TryGetValue(fileName, out path) ? path : null;
		}

		private static Dictionary<string, string> LoadImagePaths(string rootPath)
		{
			// The first file found for a name wins when the same name sits in two folders.
			Dictionary<string, string> paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (!Directory.Exists(rootPath))
			{
				return paths;
			}

			string[] files = Directory.GetFiles(rootPath, "*", SearchOption.AllDirectories);
			Array.Sort(files, string.CompareOrdinal);
			foreach (string file in files)
			{
				string extension = Path.GetExtension(file);
				if (Array.FindIndex(kImageExtensions, e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase)) < 0)
				{
					continue;
				}

				string name = Path.GetFileNameWithoutExtension(file);
				if (!paths.ContainsKey(name))
				{
					paths.Add(name, ToResourcesPath(file));
				}
			}

			return paths;
		}

		private static string ToResourcesPath(string file)
		{
			string relative = Path.GetRelativePath(Resources.RootPath, file);
			string withoutExtension = Path.Combine(Path.GetDirectoryName(relative), Path.GetFileNameWithoutExtension(relative));
			return withoutExtension.Replace(Path.DirectorySeparatorChar, '/');
		}
	}
}
