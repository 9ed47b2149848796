// The game's sound, as the host gives it: the clips the audio asset and the stage assets name by Resources path are
// editor assets with no file here, so each path gets a blank clip (a name and a length, no samples), registered before
// the app's start reads those assets. AddBGMPlayer gives a stage prefab the music player its StageSystem plays on.
using System;
using System.Collections.Generic;
using ObmeRix.Audio;
using UnityEngine;

namespace ObmeRix.Example
{
	public static class Sounds
	{
		/// <summary>
		/// Length of every blank clip: half a second.
		/// </summary>
		private const int FREQUENCY = 44100;
		private const int LENGTH_SAMPLES = FREQUENCY / 2;

		[Serializable]
		private class ClipPaths
		{
			public List<ClipPath> AudioDataList;
			public string DefaultBGM;
			public string BattleBGM;
			public string ResultBGM;
			public string SceneOpeningSFX;
		}

		[Serializable]
		private class ClipPath
		{
			public string Clip;
		}

		public static void Register()
		{
			List<TextAsset> assets = new List<TextAsset>(Resources.LoadAll<TextAsset>("Assets/Stage"));
			assets.Add(Resources.Load<TextAsset>("Assets/Audio/AudioAsset"));
			foreach (TextAsset asset in assets)
			{
				// The clip fields are read as plain strings here, so no clip is looked up yet.
				ClipPaths paths = Newtonsoft.Json.JsonConvert.DeserializeObject<ClipPaths>(asset.text);
				if (paths.AudioDataList != null)
				{
					foreach (ClipPath path in paths.AudioDataList)
					{
						RegisterClip(path.Clip);
					}
				}
				RegisterClip(paths.DefaultBGM);
				RegisterClip(paths.BattleBGM);
				RegisterClip(paths.ResultBGM);
				RegisterClip(paths.SceneOpeningSFX);
			}
		}

		/// <summary>
		/// The music player a stage prefab holds for its StageSystem: a looping source, its volume (master x music) and
		/// the player that fades the stage's clips on it.
		/// </summary>
		public static void AddBGMPlayer(StageSystem stageSystem)
		{
			GameObject bgm = new GameObject("BGMPlayer");
			bgm.transform.SetParent(stageSystem.transform, false);
			AudioSource source = bgm.AddComponent<AudioSource>();
			source.loop = true;
			RefreshVolume volume = bgm.AddComponent<RefreshVolume>();
			volume.AudioType = AudioTypes.Music;
			volume.Source = source;
			stageSystem.BGMPlayer = bgm.AddComponent<AudioBGMPlayer>();
			stageSystem.BGMPlayer.Source = source;
			stageSystem.BGMPlayer.Volume = volume;
		}

		private static void RegisterClip(string path)
		{
			if (!string.IsNullOrEmpty(path) && Resources.Load<AudioClip>(path) == null)
			{
				Resources.Register(path, AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1), LENGTH_SAMPLES, 1, FREQUENCY, false));
			}
		}
	}
}
