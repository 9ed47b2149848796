/*
 * Loads the game's data tables from JSON text assets under Resources and answers lookups on them.
 * Load runs LoadTable once per table: it deserializes the rows, lets each row fill its derived
 * fields in ParseData, then files the row under GetKey in a fresh dictionary that replaces the
 * static field. For AbilityData and CoreData, ParseData sets TID from the row's Name through
 * BitConvert.Enum32ToInt. The enum overloads of the Find methods use that same conversion, so
 * looking up by name or by int reaches the same row. The talk lookup also reads GameApp.data to
 * learn which character is being played.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ObmeRix.Data
{
	/// <summary>
	/// Holds every data table of the game. Load reads each table from the JSON file
	/// Resources/Data/&lt;TableName&gt;.json (an array of rows, one object per row, with the fields of
	/// the row class; enums by name), calls ParseData on every row and keys the rows by GetKey. The
	/// Find…Clone methods hand out copies, so a caller never changes a table; they return null (or
	/// an empty array) when nothing matches.
	/// </summary>
	public static class JsonDataManager
	{
		/// <summary>
		/// A path relative to a Resources folder, given without the .json extension because
		/// Resources.Load expects that form; for example "Data/" plus "CoreData" loads
		/// Resources/Data/CoreData.json.
		/// </summary>
		private const string DATA_FOLDER = "Data/";

		/// <summary>
		/// Each table starts as an empty dictionary, so any lookup made before Load finds nothing
		/// and returns null or an empty array instead of throwing.
		/// </summary>
		private static Dictionary<int, AbilityData> abilityDatas = new Dictionary<int, AbilityData>();
		private static Dictionary<int, AttackableAreaData> attackableAreaDatas = new Dictionary<int, AttackableAreaData>();
		private static Dictionary<int, BuffData> buffDatas = new Dictionary<int, BuffData>();
		private static Dictionary<int, CharacterData> characterDatas = new Dictionary<int, CharacterData>();
		private static Dictionary<int, CharacterTraitData> characterTraitDatas = new Dictionary<int, CharacterTraitData>();
		private static Dictionary<int, ColorData> colorDatas = new Dictionary<int, ColorData>();
		private static Dictionary<int, CoreData> coreDatas = new Dictionary<int, CoreData>();
		private static Dictionary<int, DroneData> droneDatas = new Dictionary<int, DroneData>();
		private static Dictionary<int, DroneWeaponData> droneWeaponDatas = new Dictionary<int, DroneWeaponData>();
		private static Dictionary<int, DropObjectData> dropObjectDatas = new Dictionary<int, DropObjectData>();
		private static Dictionary<int, EliteSkillData> eliteSkillDatas = new Dictionary<int, EliteSkillData>();
		private static Dictionary<int, EliteTraitData> eliteTraitDatas = new Dictionary<int, EliteTraitData>();
		private static Dictionary<int, ForceVelocityData> forceVelocityDatas = new Dictionary<int, ForceVelocityData>();
		private static Dictionary<int, GachaData> gachaDatas = new Dictionary<int, GachaData>();
		private static Dictionary<int, GameConstantData> gameConstantDatas = new Dictionary<int, GameConstantData>();
		private static Dictionary<int, GearData> gearDatas = new Dictionary<int, GearData>();
		private static Dictionary<int, HitmarkData> hitmarkDatas = new Dictionary<int, HitmarkData>();
		/// <summary>
		/// Hitmark strings and strings are keyed by a string id; every other table is keyed by an
		/// int.
		/// </summary>
		private static Dictionary<string, HitmarkStringData> hitmarkStringDatas = new Dictionary<string, HitmarkStringData>();
		private static Dictionary<int, PassiveData> passiveDatas = new Dictionary<int, PassiveData>();
		private static Dictionary<int, ProjectileData> projectileDatas = new Dictionary<int, ProjectileData>();
		private static Dictionary<int, RiskLevelData> riskLevelDatas = new Dictionary<int, RiskLevelData>();
		private static Dictionary<int, StackData> stackDatas = new Dictionary<int, StackData>();
		private static Dictionary<int, StatData> statDatas = new Dictionary<int, StatData>();
		private static Dictionary<string, StringData> stringDatas = new Dictionary<string, StringData>();
		private static Dictionary<int, TalkStringData> talkStringDatas = new Dictionary<int, TalkStringData>();
		private static Dictionary<int, WeaponData> weaponDatas = new Dictionary<int, WeaponData>();
		private static Dictionary<int, WeaponEnhanceData> weaponEnhanceDatas = new Dictionary<int, WeaponEnhanceData>();
		private static Dictionary<int, WeaponPassiveData> weaponPassiveDatas = new Dictionary<int, WeaponPassiveData>();

		#region Load

		/// <summary>
		/// Reads every table again, replacing what was loaded before. A missing or unreadable table
		/// is logged and left empty.
		/// </summary>
		public static void Load()
		{
			// Each line gives the field a new dictionary. A table that fails to load therefore
			// ends up empty and does not keep the rows of an earlier Load.
			abilityDatas = LoadTable<int, AbilityData>("AbilityData");
			attackableAreaDatas = LoadTable<int, AttackableAreaData>("AttackableAreaData");
			buffDatas = LoadTable<int, BuffData>("BuffData");
			characterDatas = LoadTable<int, CharacterData>("CharacterData");
			characterTraitDatas = LoadTable<int, CharacterTraitData>("CharacterTraitData");
			colorDatas = LoadTable<int, ColorData>("ColorData");
			coreDatas = LoadTable<int, CoreData>("CoreData");
			droneDatas = LoadTable<int, DroneData>("DroneData");
			droneWeaponDatas = LoadTable<int, DroneWeaponData>("DroneWeaponData");
			dropObjectDatas = LoadTable<int, DropObjectData>("DropObjectData");
			eliteSkillDatas = LoadTable<int, EliteSkillData>("EliteSkillData");
			eliteTraitDatas = LoadTable<int, EliteTraitData>("EliteTraitData");
			forceVelocityDatas = LoadTable<int, ForceVelocityData>("ForceVelocityData");
			gachaDatas = LoadTable<int, GachaData>("GachaData");
			gameConstantDatas = LoadTable<int, GameConstantData>("GameConstantData");
			gearDatas = LoadTable<int, GearData>("GearData");
			hitmarkDatas = LoadTable<int, HitmarkData>("HitmarkData");
			hitmarkStringDatas = LoadTable<string, HitmarkStringData>("HitmarkStringData");
			passiveDatas = LoadTable<int, PassiveData>("PassiveData");
			projectileDatas = LoadTable<int, ProjectileData>("ProjectileData");
			riskLevelDatas = LoadTable<int, RiskLevelData>("RiskLevelData");
			stackDatas = LoadTable<int, StackData>("StackData");
			statDatas = LoadTable<int, StatData>("StatData");
			stringDatas = LoadTable<string, StringData>("StringData");
			talkStringDatas = LoadTable<int, TalkStringData>("TalkStringData");
			weaponDatas = LoadTable<int, WeaponData>("WeaponData");
			weaponEnhanceDatas = LoadTable<int, WeaponEnhanceData>("WeaponEnhanceData");
			weaponPassiveDatas = LoadTable<int, WeaponPassiveData>("WeaponPassiveData");
		}

		/// <summary>
		/// Reads one table. When two rows have the same key, the first is kept and the second is
		/// logged.
		/// </summary>
		private static Dictionary<TKey, T> LoadTable<TKey, T>(string tableName) where T : IData<TKey>
		{
			Dictionary<TKey, T> table = new Dictionary<TKey, T>();

			// Resources.Load returns null when no asset exists at the path, and that case is
			// logged with the full path.
			TextAsset textAsset = Resources.Load<TextAsset>(DATA_FOLDER + tableName);
			if (textAsset == null)
			{
				Log.Error("데이터 테이블을 찾을 수 없습니다. {0}", DATA_FOLDER + tableName);
				return table;
			}

			List<T> rows;
			try
			{
				// Malformed JSON, or a value that does not fit its field, throws here. The error
				// gives up the whole table, not just one row.
				rows = JsonConvert.DeserializeObject<List<T>>(textAsset.text);
			}
			catch (Exception e)
			{
				Log.Error("데이터 테이블을 읽을 수 없습니다. {0}: {1}", tableName, e.Message);
				return table;
			}

			// JSON text that is just null deserializes to a null list, which is treated as an
			// empty table.
			if (rows == null)
			{
				return table;
			}

			for (int i = 0; i < rows.Count; i++)
			{
				T row = rows[i];
				// A null entry in the JSON array has no fields to parse or key, so it is skipped
				// without a log.
				if (row == null)
				{
					continue;
				}

				try
				{
					// ParseData can throw on a bad cell. For example, a CoreData row whose
					// Passive_ names a value PassiveNames does not define makes
					// DataConverter.ToEnumArray throw, and only row i is dropped, logged with its
					// index.
					row.ParseData();
				}
				catch (Exception e)
				{
					Log.Error("데이터를 변환할 수 없습니다. {0}[{1}]: {2}", tableName, i, e.Message);
					continue;
				}

				// The key must be read after ParseData, because rows such as CoreData compute TID
				// there from Name. Read earlier, it would be the TID from the JSON, or 0 when the
				// JSON has none.
				TKey key = row.GetKey();
				// The null test only matters for string keys, because Dictionary.ContainsKey and
				// Add throw on a null key. The ContainsKey test keeps Add from throwing on a
				// repeated key, so the first row with a key wins.
				if (key == null || table.ContainsKey(key))
				{
					Log.Error("데이터 키가 없거나 중복되었습니다. {0}[{1}]: {2}", tableName, i, key);
					continue;
				}

				table.Add(key, row);
			}

			return table;
		}

		/// <summary>
		/// The class constraint lets a miss return null. The null guard again only matters for
		/// string keys, where TryGetValue would throw on null.
		/// </summary>
		private static T Find<TKey, T>(Dictionary<TKey, T> table, TKey key) where T : class
		{
			T row;
			if (key != null && table.TryGetValue(key, out row))
			{
				return row;
			}
			return null;
		}

		#endregion Load

		#region Ability

		/// <summary>
		/// The key is the character's TID.
		/// </summary>
		public static AbilityData FindAbilityDataClone(int characterTID)
		{
			// A miss returns null before Clone is called, so callers must check for null; every
			// FindXDataClone below follows the same pattern.
			AbilityData data = Find(abilityDatas, characterTID);
			return (data != null) ? data.Clone() : null;
		}

		#endregion

		#region AttackableArea

		public static AttackableAreaData FindAttackableAreaDataClone(int tid)
		{
			AttackableAreaData data = Find(attackableAreaDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static AttackableAreaData FindAttackableAreaDataClone(HitmarkNames hitmarkName)
		{
			// An attackable area is looked up by a hitmark name, so its row must be keyed by that
			// hitmark's int value.
			return FindAttackableAreaDataClone(BitConvert.Enum32ToInt(hitmarkName));
		}

		#endregion

		#region Buff

		public static BuffData FindBuffDataClone(int tid)
		{
			BuffData data = Find(buffDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static BuffData FindBuffDataClone(BuffNames buffName)
		{
			return FindBuffDataClone(BitConvert.Enum32ToInt(buffName));
		}

		#endregion

		#region Character

		public static CharacterData FindCharacterDataClone(int tid)
		{
			CharacterData data = Find(characterDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static CharacterData FindCharacterDataClone(CharacterNames characterName)
		{
			return FindCharacterDataClone(BitConvert.Enum32ToInt(characterName));
		}

		#endregion

		#region CharacterTrait

		public static CharacterTraitData FindTraitDataClone(int tid)
		{
			CharacterTraitData data = Find(characterTraitDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static CharacterTraitData FindCharacterTraitDataClone(TraitNames traitName)
		{
			return FindTraitDataClone(BitConvert.Enum32ToInt(traitName));
		}

		/// <summary>
		/// The traits of one character, in table order.
		/// </summary>
		public static CharacterTraitData[] GetCharacterTraitDatasClone(int characterTID)
		{
			List<CharacterTraitData> list = new List<CharacterTraitData>();
			foreach (CharacterTraitData data in characterTraitDatas.Values)
			{
				// A trait row names its character as an enum. Converting it with Enum32ToInt makes
				// it comparable with the int TID passed in, and every trait row in the table is
				// checked.
				if (BitConvert.Enum32ToInt(data.Character) == characterTID)
				{
					list.Add(data.Clone());
				}
			}
			return list.ToArray();
		}

		#endregion

		#region Color

		public static ColorData FindColorDataClone(int tid)
		{
			ColorData data = Find(colorDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static ColorData FindColorDataClone(ColorNames colorName)
		{
			return FindColorDataClone(BitConvert.Enum32ToInt(colorName));
		}

		#endregion

		#region Core

		/// <summary>
		/// Tests whether the core table has the key without making a clone.
		/// </summary>
		public static bool ContainsKeyCoreData(int tid)
		{
			return coreDatas.ContainsKey(tid);
		}

		public static CoreData FindCoreDataClone(int tid)
		{
			CoreData data = Find(coreDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static CoreData FindCoreDataClone(CoreNames coreName)
		{
			return FindCoreDataClone(BitConvert.Enum32ToInt(coreName));
		}

		/// <summary>
		/// The cores of one element, in table order.
		/// </summary>
		public static CoreData[] FindCoreDataCloneWithType(CoreTypes coreType)
		{
			List<CoreData> list = new List<CoreData>();
			foreach (CoreData data in coreDatas.Values)
			{
				// Only the Type field is compared, so the result can be empty when no core has
				// that type.
				if (data.Type == coreType)
				{
					list.Add(data.Clone());
				}
			}
			return list.ToArray();
		}

		#endregion

		#region Drone

		public static DroneData FindDroneDataClone(int tid)
		{
			DroneData data = Find(droneDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static DroneData[] GetAllDroneDataClone()
		{
			List<DroneData> list = new List<DroneData>();
			foreach (DroneData data in droneDatas.Values)
			{
				list.Add(data.Clone());
			}
			return list.ToArray();
		}

		/// <summary>
		/// The weapon rows of the weapons listed in the drone weapon table, in that table's order.
		/// A drone weapon without a weapon row is left out.
		/// </summary>
		public static WeaponData[] GetAllDroneWeaponDataClone()
		{
			List<WeaponData> list = new List<WeaponData>();
			foreach (DroneWeaponData droneWeapon in droneWeaponDatas.Values)
			{
				// A drone weapon's TID is used as a key into the weapon table, so the two tables
				// must share TIDs for a drone weapon to be returned.
				WeaponData data = Find(weaponDatas, droneWeapon.TID);
				if (data != null)
				{
					list.Add(data.Clone());
				}
			}
			return list.ToArray();
		}

		#endregion

		#region DropObject

		public static DropObjectData FindDropObjectDataClone(int tid)
		{
			DropObjectData data = Find(dropObjectDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static DropObjectData FindDropObjectDataClone(DropObjectNames dropObjectName)
		{
			return FindDropObjectDataClone(BitConvert.Enum32ToInt(dropObjectName));
		}

		#endregion

		#region Elite

		public static EliteSkillData FindEliteSkillDataClone(int tid)
		{
			EliteSkillData data = Find(eliteSkillDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static EliteTraitData FindEliteTraitDataClone(int tid)
		{
			EliteTraitData data = Find(eliteTraitDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		#endregion

		#region ForceVelocity

		public static ForceVelocityData FindForceVelocityDataClone(int tid)
		{
			ForceVelocityData data = Find(forceVelocityDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static ForceVelocityData FindForceVelocityDataClone(FVNames fvName)
		{
			return FindForceVelocityDataClone(BitConvert.Enum32ToInt(fvName));
		}

		#endregion

		#region Gacha

		public static GachaData FindGachaDataClone(int tid)
		{
			GachaData data = Find(gachaDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static GachaData FindGachaDataClone(GachaNames gachaName)
		{
			return FindGachaDataClone(BitConvert.Enum32ToInt(gachaName));
		}

		#endregion

		#region GameConstant

		/// <summary>
		/// 0 (and a logged error) for a constant missing from the table.
		/// </summary>
		public static float FindGameConstantValue(GameConstantNames constantName)
		{
			// The enum is converted to its int value and looked up in the constant table.
			GameConstantData data = Find(gameConstantDatas, BitConvert.Enum32ToInt(constantName));
			if (data == null)
			{
				Log.Error("게임 상수를 찾을 수 없습니다. {0}", constantName);
				return 0.0f;
			}
			return data.Value;
		}

		/// <summary>
		/// The constant rounded to the nearest int; for TIDs and counts kept in the float column.
		/// </summary>
		public static int FindGameConstantValueToInt(GameConstantNames constantName)
		{
			// Mathf.RoundToInt rounds halves to the even integer, so a stored 2.5 gives 2, 3.5
			// gives 4 and 2.6 gives 3. A missing constant gives 0.
			return Mathf.RoundToInt(FindGameConstantValue(constantName));
		}

		#endregion

		#region Gear

		public static GearData FindGearDataClone(int tid)
		{
			GearData data = Find(gearDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static GearData FindGearDataClone(GearNames gearName)
		{
			return FindGearDataClone(BitConvert.Enum32ToInt(gearName));
		}

		/// <summary>
		/// The gears of one grade, in table order.
		/// </summary>
		public static GearData[] FindGearDataCloneWithType(Grades grade)
		{
			List<GearData> list = new List<GearData>();
			foreach (GearData data in gearDatas.Values)
			{
				if (data.Grade == grade)
				{
					list.Add(data.Clone());
				}
			}
			return list.ToArray();
		}

		public static GearData[] GetAllGearDataClone()
		{
			List<GearData> list = new List<GearData>();
			foreach (GearData data in gearDatas.Values)
			{
				list.Add(data.Clone());
			}
			return list.ToArray();
		}

		#endregion

		#region Hitmark

		public static HitmarkData FindHitmarkDataClone(int tid)
		{
			HitmarkData data = Find(hitmarkDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static HitmarkData FindHitmarkDataClone(HitmarkNames hitmarkName)
		{
			return FindHitmarkDataClone(BitConvert.Enum32ToInt(hitmarkName));
		}

		/// <summary>
		/// The display name of a hitmark, or null when it has none.
		/// </summary>
		public static string FindHitmarkStringClone(string id)
		{
			HitmarkStringData data = Find(hitmarkStringDatas, id);
			// Returns the row's GetString result rather than a clone of the row.
			return (data != null) ? data.GetString() : null;
		}

		#endregion

		#region Passive

		public static PassiveData FindPassiveDataClone(int tid)
		{
			PassiveData data = Find(passiveDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static PassiveData FindPassiveDataClone(PassiveNames passiveName)
		{
			return FindPassiveDataClone(BitConvert.Enum32ToInt(passiveName));
		}

		#endregion

		#region Projectile

		public static ProjectileData FindProjectileDataClone(int tid)
		{
			ProjectileData data = Find(projectileDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static ProjectileData FindProjectileDataClone(ProjectileNames projectileName)
		{
			return FindProjectileDataClone(BitConvert.Enum32ToInt(projectileName));
		}

		#endregion

		#region RiskLevel

		/// <summary>
		/// The key is the risk level itself.
		/// </summary>
		public static RiskLevelData FindRiskLevelDataClone(int riskLevel)
		{
			RiskLevelData data = Find(riskLevelDatas, riskLevel);
			return (data != null) ? data.Clone() : null;
		}

		#endregion

		#region Stack

		public static StackData FindStackDataClone(int tid)
		{
			StackData data = Find(stackDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static StackData FindStackDataClone(StackNames stackName)
		{
			return FindStackDataClone(BitConvert.Enum32ToInt(stackName));
		}

		#endregion

		#region Stat

		public static StatData FindStatDataClone(int tid)
		{
			StatData data = Find(statDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static StatData FindStatDataClone(StatNames statName)
		{
			return FindStatDataClone(BitConvert.Enum32ToInt(statName));
		}

		public static StatData[] GetAllStatDataClone()
		{
			List<StatData> list = new List<StatData>();
			foreach (StatData data in statDatas.Values)
			{
				list.Add(data.Clone());
			}
			return list.ToArray();
		}

		#endregion

		#region String

		public static StringData FindStringDataClone(string id)
		{
			StringData data = Find(stringDatas, id);
			return (data != null) ? data.Clone() : null;
		}

		/// <summary>
		/// The string in the player's language. A key missing from the table comes back as it is,
		/// so the screen shows the key instead of nothing.
		/// </summary>
		public static string FindStringClone(string id)
		{
			StringData data = Find(stringDatas, id);
			if (data == null)
			{
				return id;
			}
			return data.GetString();
		}

		/// <summary>
		/// The lines of one paragraph of talk, in order. The rows must be of the NPC, the stage,
		/// the tutorial, the completion state and the affinity asked for, and of the character
		/// played (or of no character). Rows of the stage asked for are taken before rows of no
		/// stage. When several paragraphs match, one is picked at random.
		/// </summary>
		public static TalkStringData[] FindTalkStringDataClone(NpcNames talkCharacter, StageNames stage, TutorialNames tutorial, bool isComplete, int affinity)
		{
			CharacterNames player = CharacterNames.None;
			// Before the save data exists, the player counts as None. Then only rows whose Player
			// is None can match.
			if (GameApp.data != null)
			{
				player = GameApp.data.character.CurrentCharacterName;
			}

			List<TalkStringData> matches = FindTalkStrings(talkCharacter, stage, tutorial, isComplete, affinity, player);
			// The stage-less rows are searched only when the stage asked for has no match at all.
			// Any row for that stage therefore hides every general row; for example, one line
			// written for stage A means the general lines are never used on stage A.
			if (matches.Count == 0 && stage != StageNames.None)
			{
				matches = FindTalkStrings(talkCharacter, StageNames.None, tutorial, isComplete, affinity, player);
			}

			if (matches.Count == 0)
			{
				return new TalkStringData[0];
			}

			// Collects each distinct paragraph number once, so every paragraph has the same chance
			// however many lines it has. With matches in paragraphs 1, 1, 1 and 2, each paragraph
			// is picked half the time.
			List<int> paragraphs = new List<int>();
			for (int i = 0; i < matches.Count; i++)
			{
				if (!paragraphs.Contains(matches[i].Paragraph))
				{
					paragraphs.Add(matches[i].Paragraph);
				}
			}

			// The integer overload of Random.Range excludes its maximum, so the index runs from 0
			// to Count − 1. Count is at least 1, because empty matches returned earlier.
			int paragraph = paragraphs[UnityEngine.Random.Range(0, paragraphs.Count)];

			List<TalkStringData> lines = new List<TalkStringData>();
			for (int i = 0; i < matches.Count; i++)
			{
				if (matches[i].Paragraph == paragraph)
				{
					// Only the lines of the chosen paragraph are cloned; the matches list holds
					// the table's own rows.
					lines.Add(matches[i].Clone());
				}
			}
			// Lines are put in order by their Index field, so the order of the rows in the table
			// does not decide the order of the talk.
			lines.Sort((a, b) => a.Index.CompareTo(b.Index));
			return lines.ToArray();
		}

		private static List<TalkStringData> FindTalkStrings(NpcNames talkCharacter, StageNames stage, TutorialNames tutorial, bool isComplete, int affinity, CharacterNames player)
		{
			List<TalkStringData> list = new List<TalkStringData>();
			foreach (TalkStringData data in talkStringDatas.Values)
			{
				// Every condition must match exactly, including affinity: a row written for
				// affinity 2 is not found when 3 is asked for. Player is the only field where a
				// row value of None matches any character.
				if (data.TalkCharacter == talkCharacter &&
					data.Stage == stage &&
					data.Tutorial == tutorial &&
					data.IsComplete == isComplete &&
					data.Affinity == affinity &&
					(data.Player == CharacterNames.None || data.Player == player))
				{
					// Adds the table's row itself without cloning; FindTalkStringDataClone clones
					// only the lines it returns.
					list.Add(data);
				}
			}
			return list;
		}

		#endregion

		#region Weapon

		public static WeaponData FindWeaponDataClone(int tid)
		{
			WeaponData data = Find(weaponDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static WeaponData FindWeaponDataClone(WeaponNames weaponName)
		{
			return FindWeaponDataClone(BitConvert.Enum32ToInt(weaponName));
		}

		public static WeaponEnhanceData FindWeaponEnhanceDataClone(int tid)
		{
			WeaponEnhanceData data = Find(weaponEnhanceDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static WeaponEnhanceData FindWeaponEnhanceDataClone(EnhanceNames enhanceName)
		{
			return FindWeaponEnhanceDataClone(BitConvert.Enum32ToInt(enhanceName));
		}

		/// <summary>
		/// Every enhance level of one weapon, in table order.
		/// </summary>
		public static WeaponEnhanceData[] GetWeaponEnhanceDatasClone(int weaponTID)
		{
			List<WeaponEnhanceData> list = new List<WeaponEnhanceData>();
			foreach (WeaponEnhanceData data in weaponEnhanceDatas.Values)
			{
				// Each enhance row names its weapon as an enum, converted to int to compare with
				// weaponTID. A weapon without enhance rows gives an empty array.
				if (BitConvert.Enum32ToInt(data.WeaponName) == weaponTID)
				{
					list.Add(data.Clone());
				}
			}
			return list.ToArray();
		}

		public static WeaponPassiveData FindWeaponPassiveDataClone(int tid)
		{
			WeaponPassiveData data = Find(weaponPassiveDatas, tid);
			return (data != null) ? data.Clone() : null;
		}

		public static WeaponPassiveData FindWeaponPassiveDataClone(WeaponPassiveNames weaponPassiveName)
		{
			return FindWeaponPassiveDataClone(BitConvert.Enum32ToInt(weaponPassiveName));
		}

		#endregion
	}
}
