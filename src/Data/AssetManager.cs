/*
 * Loads every asset found by PathManager.FindAllAssetPath through Resources.Load and serves it
 * from static storage for the rest of the program. Load tries each path against the asset kinds in
 * a fixed order and stops at the first loader that reports success. Buff, stage, blink and font
 * assets are kept in tables keyed by TID. The designated stage, prefab, audio and log setting
 * assets are single references, and a later matching path replaces the earlier one. Getters return
 * null when nothing was stored, and the font, prefab and audio getters also log an error, so Load
 * must run before them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix.Data
{
	public class AssetManager
	{
		/// <summary>
		/// Keyed by each asset's TID. The first asset loaded for a TID is kept, and later ones with
		/// the same TID are not added.
		/// </summary>
		private static Dictionary<int, BuffStateAsset> BuffStates = new Dictionary<int, BuffStateAsset>();
		private static Dictionary<int, BlinkAsset> Blinks = new Dictionary<int, BlinkAsset>();
		private static Dictionary<int, StageAsset> Stages = new Dictionary<int, StageAsset>();
		private static Dictionary<int, FontAsset> Fonts = new Dictionary<int, FontAsset>();
		/// <summary>
		/// Each of these single-instance fields holds the last matching asset Load found, or null
		/// if no path matched.
		/// </summary>
		private static PrefabAsset Prefab;
		private static AudioAsset Audio;
		private static DesignatedStageAsset DesignatedStage;
		private static LogSettingAsset LogSetting;


		public static void Load()
		{
			string[] paths = PathManager.FindAllAssetPath();

			for (int i = 0; i < paths.Length; i++)
			{
				// A loader returning true ends the work on this path. A false result, including a
				// TID that is already taken, passes the same path on to the next loader.
				if (LoadDesignatedStage(paths[i]))
				{
					continue;
				}

				if (LoadPrefab(paths[i]))
				{
					continue;
				}

				if (LoadAudio(paths[i]))
				{
					continue;
				}

				if (LoadLogSetting(paths[i]))
				{
					continue;
				}

				if (LoadFont(paths[i]))
				{
					continue;
				}

				if (LoadBuff(paths[i]))
				{
					continue;
				}

				if (LoadStage(paths[i]))
				{
					continue;
				}

				if (LoadBlink(paths[i]))
				{
					continue;
				}
			}
		}

		/// <summary>
		/// Only the buff table is checked, so true means at least one buff asset was registered,
		/// not that every kind loaded.
		/// </summary>
		public static bool CheckLoaded()
		{
			return (BuffStates != null && BuffStates.Count > 0);
		}

		private static bool LoadBuff(string filePath)
		{
			var asset = Resources.Load<BuffStateAsset>(filePath);
			if (asset != null)
			{
				// Names are refreshed before the duplicate check, so this runs even for an asset
				// whose TID is already registered.
				asset.RefreshStateName();

				if (!BuffStates.ContainsKey(asset.TID))
				{
					BuffStates.Add(asset.TID, asset);
					return true;
				}
			}
			return false;
		}

		public static BuffState GetBuffStateClone(int buffTID)
		{
			if (BuffStates.ContainsKey(buffTID))
			{
				// The State property of the stored asset is returned as it is.
				return BuffStates[buffTID].State;
			}
			return null;
		}

		public static BuffState GetBuffStateClone(BuffNames buffName)
		{
			// The enum is turned into the same integer TID that the table is keyed by, through
			// Enum32ToInt.
			var tid = buffName.Enum32ToInt();
			if (BuffStates.ContainsKey(tid))
			{
				return BuffStates[tid].State;
			}
			return null;
		}

		private static bool LoadDesignatedStage(string filePath)
		{
			var asset = Resources.Load<DesignatedStageAsset>(filePath);
			if (asset != null)
			{
				DesignatedStage = asset;
				return true;
			}
			return false;
		}

		private static bool LoadStage(string filePath)
		{
			var asset = Resources.Load<StageAsset>(filePath);
			if (asset != null)
			{
				if (!Stages.ContainsKey(asset.TID))
				{
					Stages.Add(asset.TID, asset);
					return true;
				}
			}
			return false;
		}

		private static bool LoadBlink(string filePath)
		{
			var asset = Resources.Load<BlinkAsset>(filePath);
			if (asset != null)
			{
				if (!Blinks.ContainsKey(asset.TID))
				{
					Blinks.Add(asset.TID, asset);
					return true;
				}
			}
			return false;
		}

		public static DesignatedStageAsset GetDesignatedStageAsset()
		{
			return DesignatedStage;
		}

		public static StageAsset GetStageAsset(int stageTID)
		{
			if (Stages.ContainsKey(stageTID))
			{
				return Stages[stageTID];
			}
			return null;
		}

		public static StageAsset GetStageAsset(StageNames stageName)
		{
			return GetStageAsset(stageName.Enum32ToInt());
		}

		private static bool LoadFont(string filePath)
		{
			var asset = Resources.Load<FontAsset>(filePath);
			if (asset != null)
			{
				if (!Fonts.ContainsKey(asset.TID))
				{
					Fonts.Add(asset.TID, asset);
					return true;
				}
			}
			return false;
		}

		public static FontAsset GetFontAsset(GameLanguages language)
		{
			var languageTID = language.Enum32ToInt();
			if (Fonts.ContainsKey(languageTID))
			{
				return Fonts[languageTID];
			}

			Log.Error("폰트를 찾을 수 없습니다. 폰트 에셋을 불러오지 못했습니다. {0}", language);
			return null;
		}

		public static BlinkAsset GetBlinkAsset(int blinkTID)
		{
			if (Blinks.ContainsKey(blinkTID))
			{
				return Blinks[blinkTID];
			}
			return null;
		}

		public static BlinkAsset GetBlinkAsset(BlinkNames blinkName)
		{
			return GetBlinkAsset(blinkName.Enum32ToInt());
		}

		private static bool LoadPrefab(string filePath)
		{
			var asset = Resources.Load<PrefabAsset>(filePath);
			if (asset != null)
			{
				Prefab = asset;
				// The prefab asset's own Load runs right after it is stored, before any Find or
				// Contains call can reach it.
				Prefab.Load();
				return true;
			}
			return false;
		}

		public static GameObject GetPrefab(string prefabName)
		{
			if (Prefab == null)
			{
				Log.Error("프리펩을 찾을 수 없습니다. 프리펩 에셋을 불러오지 못했습니다.");
				return null;
			}

			return Prefab.Find(prefabName);
		}

		public static bool ContainsPrefab(string prefabName)
		{
			if (Prefab == null)
			{
				Log.Error("프리펩을 찾을 수 없습니다. 프리펩 에셋을 불러오지 못했습니다.");
				return false;
			}

			return Prefab.Contains(prefabName);
		}

		private static bool LoadLogSetting(string filePath)
		{
			var asset = Resources.Load<LogSettingAsset>(filePath);
			if (asset != null)
			{
				LogSetting = asset;
				return true;
			}
			return false;
		}

		public static LogSettingAsset GetLogSettingAsset()
		{
			return LogSetting;
		}

		/// <summary>
		/// LogSetting 에셋에서 설정된 대로 LogInfo를 출력합니다. </summary>
		public static void LogInfo(LogInfoTypes infoType, string format, params object[] args)
		{
			// Without a loaded log setting, the message is dropped without any output.
			if (LogSetting != null)
			{
				LogSetting.LogInfo(infoType, format, args);
			}
		}

		/// <summary>
		/// LogSetting 에셋에서 설정된 대로 LogWarning을 출력합니다. </summary>
		public static void LogWarning(LogInfoTypes infoType, string format, params object[] args)
		{
			if (LogSetting != null)
			{
				LogSetting.LogWarning(infoType, format, args);
			}
		}

		/// <summary>
		/// LogSetting 에셋에서 설정된 대로 Log가 허용되어 있는지 확인합니다. </summary>
		public static bool CheckLogOn(LogInfoTypes infoType)
		{
			// Logging counts as off when no log setting asset was loaded.
			return (LogSetting != null) && LogSetting.Find(infoType);
		}

		private static bool LoadAudio(string filePath)
		{
			var asset = Resources.Load<AudioAsset>(filePath);
			if (asset != null)
			{
				Audio = asset;
				Audio.Load();
				return true;
			}
			return false;
		}

		public static AudioAssetData GetAudio(string AudioName)
		{
			if (Audio == null)
			{
				Log.Error("오디오를 찾을 수 없습니다. 오디오 에셋을 불러오지 못했습니다.");
				return null;
			}

			return Audio.Find(AudioName);
		}
	}
}
