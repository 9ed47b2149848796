/*
 * Extension methods that turn game enums, names and numbers into Unity rich-text strings for logs,
 * wrapping each in a color tag taken from kPaletteColorFormats at a fixed index per category. Most
 * enum overloads return plain "None" for their None member and otherwise format the enum's name.
 * Related enums share an index, so they print in the same color. The ToNameLogString variants
 * first look up display text through JsonDataManager with a key built from the value. The number
 * helpers leave a value unwrapped when it matches its default, and Grades builds its tag from the
 * grade's own color instead of the palette.
 */
using System.Text;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public static class LogString
	{
		// 1번
		public static string[] kPaletteColor =
		{
			"00a8ff",
			"9c88ff",
			"fbc531",
			"4cd137",
			"e84118",
			"dcdde1",
			"273c75",
		};

		// 2번
		public static string[] kPaletteColorFormats =
		{
			"<color=#c23616>{0}</color>", // ①번
			"<color=#f6e58d>{0}</color>",
			"<color=#ffbe76>{0}</color>",
			"<color=#ff7979>{0}</color>",
			"<color=#dff9fb>{0}</color>",

			"<color=#badc58>{0}</color>",
			"<color=#f9ca24>{0}</color>",
			"<color=#f0932b>{0}</color>",
			"<color=#eb4d4b>{0}</color>",
			"<color=#c7ecee>{0}</color>",

			"<color=#6ab04c>{0}</color>",
			"<color=#7ed6df>{0}</color>",
			"<color=#e056fd>{0}</color>",
			"<color=#686de0>{0}</color>",
			"<color=#95afc0>{0}</color>",

			"<color=#30336b>{0}</color>",
			"<color=#22a6b3>{0}</color>",
			"<color=#be2edd>{0}</color>",
			"<color=#4834d4>{0}</color>",
			"<color=#535c68>{0}</color>",

			"<color=#130f40>{0}</color>",
			"<color=#f6e58d>{0}</color>", // ②번
			"<color=#ffbe76>{0}</color>",
			"<color=#ff7979>{0}</color>",
			"<color=#dff9fb>{0}</color>",

			"<color=#badc58>{0}</color>",
			"<color=#f9ca24>{0}</color>",
			"<color=#f0932b>{0}</color>",
			"<color=#eb4d4b>{0}</color>",
			"<color=#c7ecee>{0}</color>",

			"<color=#6ab04c>{0}</color>",
			"<color=#7ed6df>{0}</color>",
			"<color=#e056fd>{0}</color>",
			"<color=#686de0>{0}</color>",
			"<color=#95afc0>{0}</color>",

			"<color=#30336b>{0}</color>",
			"<color=#22a6b3>{0}</color>",
			"<color=#be2edd>{0}</color>",
			"<color=#4834d4>{0}</color>",
			"<color=#535c68>{0}</color>",

			"<color=#130f40>{0}</color>",
		};

		// 공통 ----------------------------------------------------------------------------

		public static string ToLogString(this StatNames content)
		{
			// Stat names use index 0 and print the enum name; unlike most overloads here there is
			// no None check, so every member is wrapped.
			return string.Format(kPaletteColorFormats[0], content);
		}

		/// <summary>
		/// Highlights a stat only when it differs from its default: 1.5f with the default 0 gives
		/// "&lt;color=#c23616&gt;1.5&lt;/color&gt;", while 0f comes back as the plain text "0".
		/// </summary>
		public static string ToStatString(this float value, float defaultValue = 0f)
		{
			// Mathf.Approximately tolerates float rounding, so a value computed to almost exactly
			// the default still counts as unchanged and stays plain.
			if (Mathf.Approximately(defaultValue, value))
			{
				return value.ToString();
			}
			return string.Format(kPaletteColorFormats[0], value.ToString());
		}

		public static string ToNameLogString(this StatNames statName)
		{
			// The lookup key is "Stat_Name_" followed by the enum member's name, because
			// formatting an enum writes its name.
			string name = JsonDataManager.FindStringClone(string.Format("Stat_Name_{0}", statName));
			// Missing or empty text falls back to the raw enum name in the same color, so the log
			// never shows an empty tag.
			if (string.IsNullOrEmpty(name))
			{
				return string.Format(kPaletteColorFormats[0], statName);
			}
			return string.Format(kPaletteColorFormats[0], name);
		}

		public static string ToLogString(this CoreNames content)
		{
			// None is returned as plain text without a color tag; most overloads below follow the
			// same pattern.
			if (content == CoreNames.None)
			{
				return "None";
			}

			// CoreNames and CoreTypes both use index 1, so they print in one color.
			return string.Format(kPaletteColorFormats[1], content);
		}

		public static string ToLogString(this CoreTypes content)
		{
			if (content == CoreTypes.None)
			{
				return "None";
			}
			return string.Format(kPaletteColorFormats[1], content);
		}

		public static string ToLogString(this BuffNames content)
		{
			if (content == BuffNames.None)
			{
				return "None";
			}

			// BuffNames and BuffTimes share index 2.
			return string.Format(kPaletteColorFormats[2], content);
		}

		public static string ToLogString(this BuffTimes content)
		{
			if (content == BuffTimes.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[2], content);
		}

		public static string ToLogString(this PassiveNames content)
		{
			if (content == PassiveNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[3], content);
		}

		public static string ToLogString(this GearNames content)
		{
			if (content == GearNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[4], content);
		}

		public static string ToNameLogString(this GearNames gearName)
		{
			// Unlike the stat and hitmark versions, there is neither a None check nor a fallback:
			// the looked-up text is wrapped exactly as returned.
			string name = JsonDataManager.FindStringClone(string.Format("Gear_Name_{0}", gearName));
			return string.Format(kPaletteColorFormats[4], name);
		}

		public static string ToLogString(this HitmarkNames hitmarkName)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[5], hitmarkName);
		}

		public static string ToNameLogString(this HitmarkNames hitmarkName)
		{
			if (hitmarkName == HitmarkNames.None)
			{
				return "None";
			}

			// Hitmarks use their own lookup, keyed by the bare enum name rather than a prefixed
			// key.
			string name = JsonDataManager.FindHitmarkStringClone(hitmarkName.ToString());
			if (string.IsNullOrEmpty(name))
			{
				// The fallback passes an already wrapped string, so the result nests one color tag
				// inside another, both using the index 5 format.
				return string.Format(kPaletteColorFormats[5], ToLogString(hitmarkName));
			}
			return string.Format(kPaletteColorFormats[5], name);
		}

		/// <summary>
		/// Integer counterpart of the float helper below, but with exact equality: 3 with default 3
		/// stays plain, while 4 is wrapped in the index 5 color.
		/// </summary>
		public static string ToHitmarkString(this int value, int defaultValue = 0)
		{
			if (defaultValue == value)
			{
				return value.ToString();
			}

			return string.Format(kPaletteColorFormats[5], value.ToString());
		}

		public static string ToHitmarkString(this float value, float defaultValue = 0f)
		{
			if (Mathf.Approximately(defaultValue, value))
			{
				return value.ToString();
			}

			return string.Format(kPaletteColorFormats[5], value.ToString());
		}

		public static string ToLogString(this HitmarkNames[] contents)
		{
			var builder = new StringBuilder();
			// Each entry goes on its own line through AppendLine, so the result ends with a
			// newline. An empty array gives an empty string, and a null array throws on Length.
			// None members are wrapped too.
			for (int i = 0; i < contents.Length; i++)
			{
				builder.AppendLine(string.Format(kPaletteColorFormats[5], contents[i]));
			}

			return builder.ToString();
		}

		public static string ToLogString(this FVNames content)
		{
			// FVNames has no None check, so every member is wrapped with index 6.
			return string.Format(kPaletteColorFormats[6], content);
		}

		public static string ToLogString(this Grades content)
		{
			// The tag color comes from the grade itself rather than the palette; the text from
			// ColorEx is placed directly after "color=", and no "#" is added here.
			string gradeColor = ColorEx.ColorToHex((Color32)content.ToColor());
			return string.Format("<color={0}>{1}</color>", gradeColor, content);
		}

		public static string ToLogString(this CharacterNames content)
		{
			if (content == CharacterNames.None)
			{
				return "None";
			}

			// Characters and NPCs share index 8.
			return string.Format(kPaletteColorFormats[8], content);
		}

		public static string ToLogString(this NpcNames content)
		{
			if (content == NpcNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[8], content);
		}

		public static string ToLogString(this ProjectileNames content)
		{
			if (content == ProjectileNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[9], content);
		}

		public static string ToLogString(this WeaponNames content)
		{
			if (content == WeaponNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[10], content);
		}

		public static string ToLogString(this StageNames content)
		{
			if (content == StageNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[11], content);
		}

		public static string ToLogString(this TutorialNames content)
		{
			if (content == TutorialNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[12], content);
		}

		public static string ToLogString(this BattleMissions content)
		{
			if (content == BattleMissions.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[13], content);
		}

		public static string ToLogString(this CommandNames content)
		{
			if (content == CommandNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[14], content);
		}

		public static string ToLogString(this SlowDownTypes content)
		{
			if (content == SlowDownTypes.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[15], content);
		}

		public static string ToLogString(this PlayingAnimationStates content)
		{
			// Animation states and camera shake names share index 16, and neither has a None
			// check.
			return string.Format(kPaletteColorFormats[16], content);
		}

		public static string ToLogString(this ProCamera.CameraShakePro.ShakeNames content)
		{
			return string.Format(kPaletteColorFormats[16], content);
		}

		public static string ToLogString(this TraitNames content)
		{
			if (content == TraitNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[17], content);
		}

		public static string ToLogString(this AttackMethods content)
		{
			if (content == AttackMethods.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[18], content);
		}

		public static string ToLogString(this WeaponPassiveNames content)
		{
			if (content == WeaponPassiveNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[19], content);
		}

		public static string ToLogString(this EnhanceNames content)
		{
			if (content == EnhanceNames.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[20], content);
		}

		public static string ToLogString(this ChargeNames content)
		{
			if (content == ChargeNames.None)
			{
				return "None";
			}

			// From index 21 onward the array repeats the entries starting at index 1. Charge names
			// therefore print like core names, index 22 like buffs, index 23 like passives, index
			// 24 like gear and index 25 like hitmarks.
			return string.Format(kPaletteColorFormats[21], content);
		}

		public static string ToLogString(this CharacterAttackTypes content)
		{
			if (content == CharacterAttackTypes.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[22], content);
		}

		// 기타 ----------------------------------------------------------------------------

		public static string ToLogString(this CurrencyNames content)
		{
			if (content == CurrencyNames.None)
			{
				return "None";
			}

			// Currencies and drop object types share index 23.
			return string.Format(kPaletteColorFormats[23], content);
		}

		public static string ToLogString(this DropObjectTypes content)
		{
			if (content == DropObjectTypes.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[23], content);
		}

		public static string ToLogString(this InputDevices content)
		{
			if (content == InputDevices.None)
			{
				return "None";
			}

			return string.Format(kPaletteColorFormats[24], content);
		}

		public static string ToLogString(this StackNames content)
		{
			if (content == StackNames.None)
			{
				return "None";
			}

			// The highest index used in this class is 25 and the array holds 41 formats, so each
			// lookup stays in range.
			return string.Format(kPaletteColorFormats[25], content);
		}
	}
}
