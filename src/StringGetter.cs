/*
 * Turns game enum values and numeric ids into display text for the UI. Each lookup builds a key
 * from a fixed prefix and an enum name, fetches the matching localized entry from JsonDataManager,
 * and returns it raw, with numbers formatted in, or wrapped in Unity rich-text color tags. The int
 * overloads convert an id to its enum and hand off to the enum overload. One shared static
 * StringBuilder assembles the keys, and each method clears it before use and copies the key out
 * with ToString before calling other code. Numeric descriptions all end in the GetString
 * overloads, which replace the caller's values with their absolute values in place before
 * formatting.
 */
using System;
using System.Text;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public static class StringGetter
    {
        private const string kPortStateLockedStringKey = "Stageport_Locked";
        private const string kPortStateUnlockedStringKey = "Stageport_Unlocked";
        private const string kPortStateOperatingStringKey = "Stageport_Operating";
        private const string kPortStateOperatedStringKey = "Stageport_Operated";
        private const string kPortStateOperated2StringKey = "Stageport_Operated2";

        /// <summary>
        /// Scratch buffer shared by every key-building method. Callers clear it first and read it
        /// with ToString before making further calls, so a nested lookup cannot overwrite a key
        /// that is still being built.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();

        private static PassiveData passiveData;

        /// <summary>
        /// Reads the entry keyed "Affinity_Desc_" plus the NPC name as plain text, with no numbers
        /// formatted in.
        /// </summary>
        public static string GetAffinityDesc(NpcNames npcName)
        {
            var data = JsonDataManager.FindStringClone($"Affinity_Desc_{npcName}");
            return data;
        }

        /// <summary>
        /// Uses the StringData form of the entry so GetString can check its declared argument count
        /// against the values. The values array is made absolute in place.
        /// </summary>
        public static string GetAffinityValue(NpcNames npcName, float[] values)
        {
            var data = JsonDataManager.FindStringDataClone($"Affinity_Value_{npcName}");
            return GetString(data, values);
        }

        /// <summary>
        /// Gets the buff's values at the given level from BuffCalculator and places them into the
        /// format by position. This is the path GetDroneDesc takes when the description expects
        /// arguments.
        /// </summary>
        private static string GetStringWithBuff(string format, BuffNames buffName, int level)
        {
            var debuffValues = BuffCalculator.CalculateValuesString(buffName, level);
            var desc = GetString(format, debuffValues);
            return desc;
        }

        /// <summary>
        /// Converts the numeric id to a CookingNames value and looks up its name through the enum
        /// overload.
        /// </summary>
        public static string GetCookingName(int cookingTID)
        {
            var name = BitConvert.IntToEnum32<CookingNames>(cookingTID);
            return GetCookingName(name);
        }

        public static string GetCookingName(CookingNames cookingName)
        {
            var key = $"Cooking_Name_{cookingName}";
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetCookingStory(int cookingTID)
        {
            var name = BitConvert.IntToEnum32<CookingNames>(cookingTID);
            return GetCookingStory(name);
        }

        /// <summary>
        /// Returns null when the story entry is missing or empty. When present, the text is wrapped
        /// in single quotes and cyan color. GetGearStory returns "" in the same case instead of
        /// null.
        /// </summary>
        public static string GetCookingStory(CookingNames cookingName)
        {
            var key = $"Cooking_Story_{cookingName}";
            var story = JsonDataManager.FindStringClone(key);

            if (string.IsNullOrEmpty(story))
            {
                return null;
            }

            return $"<color=#00FFFF>'{story}'</color>";
        }

        /// <summary>
        /// The key is the bare buff name with no prefix. A single value is formatted in only when
        /// the entry declares exactly one argument. With any other declared count the raw text
        /// comes back and the value is not used.
        /// </summary>
        public static string GetCookingDesc(BuffNames cookingBuffName, float value)
        {
            var key = $"{cookingBuffName}";
            var data = JsonDataManager.FindStringDataClone(key);
            if (data == null)
            {
                return null;
            }

            // Example: an entry declaring one argument with text "+{0}%" and value 15 returns
            // "+15%". Unlike GetString, this path does not take the absolute value, so -15 would
            // print as "+-15%".
            if (1 == data.Arguments)
            {
                return string.Format(data.GetString(), value);
            }

            return data.GetString();
        }

        /// <summary>
        /// Several-value version of the cooking description. GetString picks the argument count
        /// from the entry and makes the caller's array absolute in place.
        /// </summary>
        public static string GetCookingDesc(BuffNames cookingBuffName, float[] values)
        {
            var key = $"{cookingBuffName}";
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        public static string GetCharacterName(int tid)
        {
            var name = BitConvert.IntToEnum32<CharacterNames>(tid);
            return GetCharacterName(name);
        }
        
        /// <summary>
        /// Builds "Character_Name_" plus the enum identifier. The key is copied out of the shared
        /// builder before the lookup, and a missing entry is returned exactly as the lookup gives
        /// it.
        /// </summary>
        public static string GetCharacterName(CharacterNames characterName)
        {
            sb.Clear();
            sb.Append("Character_Name_");
            sb.Append(characterName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// Same lookup as GetCharacterName, but under the "Character_Name_Color_" prefix, so this
        /// entry can carry its own markup.
        /// </summary>
        public static string GetCharacterColorName(CharacterNames characterName)
        {
            sb.Clear();
            sb.Append("Character_Name_Color_");
            sb.Append(characterName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetTraitType(int tid)
        {
            var name = BitConvert.IntToEnum32<CharacterTraitTypes>(tid);
            return GetTraitType(name);
        }

        public static string GetTraitType(CharacterTraitTypes passiveType)
        {
            sb.Clear();
            sb.Append("CharacterTrait_Type_");
            sb.Append(passiveType.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetTraitName(int tid)
        {
            var name = BitConvert.IntToEnum32<TraitNames>(tid);
            return GetTraitName(name);
        }

        public static string GetTraitName(TraitNames passiveName)
        {
            sb.Clear();
            sb.Append("CharacterTrait_Name_");
            sb.Append(passiveName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetTraitDesc(int tid, float[] values)
        {
            var name = BitConvert.IntToEnum32<TraitNames>(tid);
            return GetTraitDesc(name, values);
        }

        /// <summary>
        /// The values go through GetString, which logs and returns the unformatted text when the
        /// entry declares more arguments than values supplies.
        /// </summary>
        public static string GetTraitDesc(TraitNames passiveName, float[] values)
        {
            sb.Clear();
            sb.Append("CharacterTrait_Desc_");
            sb.Append(passiveName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        /// <summary>
        /// Reads the "_Selected_" variant of the trait description key with the same formatting
        /// rules, so the selected and normal texts can be worded independently.
        /// </summary>
        public static string GetSelectedTraitDesc(TraitNames passiveName, float[] values)
        {
            sb.Clear();
            sb.Append("CharacterTrait_Desc_Selected_");
            sb.Append(passiveName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        /// <summary>
        /// Wraps the value in a grey color tag. The int, float and string overloads differ only in
        /// how the value is converted to text inside the tag.
        /// </summary>
        public static string ToDisableString(this int value)
        {
            return $"<color=#808080>{value}</color>";
        }

        public static string ToDisableString(this float value)
        {
            return $"<color=#808080>{value}</color>";
        }

        public static string ToDisableString(this string value)
        {
            return $"<color=#808080>{value}</color>";
        }

        /// <summary>
        /// Wraps the value in a pure red color tag.
        /// </summary>
        public static string ToErrorString(this int value)
        {
            return $"<color=#FF0000>{value}</color>";
        }

        public static string ToErrorString(this float value)
        {
            return $"<color=#FF0000>{value}</color>";
        }

        public static string ToErrorString(this string value)
        {
            return $"<color=#FF0000>{value}</color>";
        }

        /// <summary>
        /// Prints value times 100 followed by a percent sign, colored red only when it is not
        /// approximately equal to defaultValue. Example: 0.25 with the default 0 gives red "25%",
        /// while 0 gives a plain "0%".
        /// </summary>
        public static string ToErrorPercentString(this float value, float defaultValue = 0.0f)
        {
            // Mathf.Approximately compares within a small tolerance, so rounding noise near the
            // default still counts as the default.
            if (!Mathf.Approximately(defaultValue, value))
            {
                return ToErrorString($"{value * 100.0f}%");
            }

            return $"{value * 100.0f}%";
        }

        /// <summary>
        /// Wraps the text in a yellow color tag.
        /// </summary>
        public static string ToWarningString(this string value)
        {
            return $"<color=#FFFF00>{value}</color>";
        }

        /// <summary>
        /// Leaves the number plain when it equals defaultValue and otherwise colors it green
        /// through the string overload. Example: 3 with the default 0 returns
        /// "&lt;color=#69FF0F&gt;3&lt;/color&gt;", while 0 returns "0".
        /// </summary>
        public static string ToSelectString(this int value, int defaultValue = 0)
        {
            if (defaultValue == value)
            {
                return value.ToString();
            }

            return value.ToString().ToSelectString();
        }

        /// <summary>
        /// Float version of the same rule, using Mathf.Approximately so values within tolerance of
        /// the default stay plain.
        /// </summary>
        public static string ToSelectString(this float value, float defaultValue = 0.0f)
        {
            if (Mathf.Approximately(defaultValue, value))
            {
                return value.ToString();
            }

            return value.ToString().ToSelectString();
        }

        /// <summary>
        /// Final step for every select-colored value: a green color tag around the text.
        /// </summary>
        public static string ToSelectString(this string value)
        {
            return $"<color=#69FF0F>{value}</color>";
        }

        /// <summary>
        /// Turns the Unity Color into a hex string with ColorEx.ColorToHex and puts it in the tag's
        /// color attribute.
        /// </summary>
        public static string ToColorString(this int value, Color color)
        {
            var colorStr = ColorEx.ColorToHex(color);

            return $"<color={colorStr}>{value}</color>";
        }

        public static string ToColorString(this float value, Color color)
        {
            var colorStr = ColorEx.ColorToHex(color);

            return $"<color={colorStr}>{value}</color>";
        }

        public static string ToColorString(this string value, Color color)
        {
            var colorStr = ColorEx.ColorToHex(color);

            return $"<color={colorStr}>{value}</color>";
        }

        /// <summary>
        /// The hex text is inserted as given, so it must be something the rich-text color tag
        /// accepts, such as "#RRGGBB" with its hash.
        /// </summary>
        public static string ToColorString(this string value, string hex)
        {
            return $"<color={hex}>{value}</color>";
        }

        /// <summary>
        /// Green "True" or red "False", using bool.ToString for the text.
        /// </summary>
        public static string ToBoolString(this bool value)
        {
            return value ? value.ToString().ToSelectString() : value.ToString().ToErrorString();
        }

        /// <summary>
        /// Signed coloring: green above zero, red below zero, and plain for exactly zero. Example:
        /// -2 returns "&lt;color=#FF0000&gt;-2&lt;/color&gt;".
        /// </summary>
        public static string ToBoolString(this int value)
        {
            if (value > 0)
            {
                return value.ToString().ToSelectString();
            }
            else if (value < 0)
            {
                return value.ToString().ToErrorString();
            }

            return value.ToString();
        }

        /// <summary>
        /// Same sign rule for floats, compared exactly against zero with no tolerance.
        /// </summary>
        public static string ToBoolString(this float value)
        {
            if (value > 0)
            {
                return value.ToString().ToSelectString();
            }
            else if (value < 0)
            {
                return value.ToString().ToErrorString();
            }

            return value.ToString();
        }

        public static string GetCoreType(int coreTypeTID)
        {
            var type = BitConvert.IntToEnum32<CoreTypes>(coreTypeTID);
            return GetCoreType(type);
        }
        
        /// <summary>
        /// When the type's label is missing or empty, the enum identifier is returned instead, so
        /// the UI shows a name rather than null. The description, core name and core description
        /// lookups use the same fallback.
        /// </summary>
        public static string GetCoreType(CoreTypes coreType)
        {
            sb.Clear();
            sb.Append("Core_Type_");
            sb.Append(coreType.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            if (string.IsNullOrEmpty(data))
            {
                return coreType.ToString();
            }
            return data;
        }

        public static string GetCoreTypeDesc(int coreTypeTID)
        {
            var type = BitConvert.IntToEnum32<CoreTypes>(coreTypeTID);
            return GetCoreTypeDesc(type);
        }
        
        public static string GetCoreTypeDesc(CoreTypes coreType)
        {
            sb.Clear();
            sb.Append("Core_Type_Desc_");
            sb.Append(coreType.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            if (string.IsNullOrEmpty(data))
            {
                return coreType.ToString();
            }
            return data;
        }

        public static string GetCoreName(int coreTID)
        {
            var name = BitConvert.IntToEnum32<CoreNames>(coreTID);
            return GetCoreName(name);
        }

        public static string GetCoreName(CoreNames coreName)
        {
            sb.Clear();
            sb.Append("Core_Name_");
            sb.Append(coreName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            if (string.IsNullOrEmpty(data))
            {
                return coreName.ToString();
            }
            return data;
        }

        public static string GetCoreAttackMethod(int coreAttackMethod)
        {
            var method = BitConvert.IntToEnum32<CoreAttackMethods>(coreAttackMethod);
            return GetCoreAttackMethod(method);
        }

        /// <summary>
        /// This lookup has no fallback, so a missing entry comes back as the lookup returns it.
        /// </summary>
        public static string GetCoreAttackMethod(CoreAttackMethods coreAttackMethod)
        {
            sb.Clear();
            sb.Append("Core_AttackMethod_");
            sb.Append(coreAttackMethod.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetCoreDesc(CoreNames coreName)
        {
            sb.Clear();
            sb.Append("Core_Desc_");
            sb.Append(coreName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            if (string.IsNullOrEmpty(data))
            {
                return coreName.ToString();
            }
            return data;
        }

        public static string GetCoreDesc(int coreTID)
        {
            var name = BitConvert.IntToEnum32<CoreNames>(coreTID);
            return GetCoreDesc(name);
        }

        /// <summary>
        /// Formats the core's value entry from a single value array through the StringData overload
        /// of GetString.
        /// </summary>
        public static string GetCoreValue(CoreNames coreName, float[] values)
        {
            sb.Clear();
            sb.Append("Core_Value_");
            sb.Append(coreName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        /// <summary>
        /// Uses the two-array GetString, which alternates current and new values in the format.
        /// Example: values {10, 20} and newValues {15, 25} for a four-argument entry fill {0}=10,
        /// {1}=15, {2}=20, {3}=25.
        /// </summary>
        public static string GetCoreSelectedValue(CoreNames coreName, float[] values, float[] newValues)
        {
            sb.Clear();
            sb.Append("Core_Value_Selected_");
            sb.Append(coreName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values, newValues);
        }

        /// <summary>
        /// The drone id is read as a CharacterNames value, so drones share the character enum and
        /// differ only by the "Drone_Name_" prefix.
        /// </summary>
        public static string GetDroneName(int droneTID)
        {
            sb.Clear();
            sb.Append("Drone_Name_");
            var name = BitConvert.IntToEnum32<CharacterNames>(droneTID);
            sb.Append(name.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// Converts the enum to its int id and back again inside the int overload, so both
        /// overloads build the same key.
        /// </summary>
        public static string GetDroneName(CharacterNames droneName)
        {
            var droneTID = BitConvert.Enum32ToInt(droneName);
            return GetDroneName(droneTID);
        }

        /// <summary>
        /// Returns null when the description entry is missing. An entry declaring no arguments is
        /// returned as is. Otherwise the drone's data supplies a buff whose values at the given
        /// level are formatted in.
        /// </summary>
        public static string GetDroneDesc(int droneTID, int level = 1)
        {
            sb.Clear();
            sb.Append("Drone_Desc_");
            var name = BitConvert.IntToEnum32<CharacterNames>(droneTID);
            sb.Append(name.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);

            if (data == null)
            {
                return null;
            }

            // Checking for zero arguments first skips the drone data lookup for descriptions that
            // have nothing to format.
            if (0 == data.Arguments)
            {
                return data.GetString();
            }

            // The buff comes from the drone's data record. Its values at the level, which defaults
            // to 1, fill the description through GetStringWithBuff.
            var droneData = JsonDataManager.FindDroneDataClone(droneTID);
            var desc = GetStringWithBuff(data.GetString(), droneData.Buff, level);
            return desc;
        }

        public static string GetDroneDesc(CharacterNames droneName)
        {
            var droneTID = BitConvert.Enum32ToInt(droneName);
            return GetDroneDesc(droneTID, 1);
        }

        public static string GetGearName(int gearTID)
        {
            var name = BitConvert.IntToEnum32<GearNames>(gearTID);
            return GetGearName(name);
        }

        public static string GetGearName(GearNames gearName)
        {
            sb.Clear();
            sb.Append("Gear_Name_");
            sb.Append(gearName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetGearDesc(int gearTID, float[] values)
        {
            var name = BitConvert.IntToEnum32<GearNames>(gearTID);
            return GetGearDesc(name, values);
        }

        /// <summary>
        /// Logs the gear and its values through LogInfo whenever there is at least one value, then
        /// formats the "Gear_Desc_" entry.
        /// </summary>
        public static string GetGearDesc(GearNames gearName, float[] values)
        {
            // The null-conditional length check is false for a null array, so neither null nor
            // empty input is logged.
            if (values?.Length > 0)
            {
                LogInfo("{0}, {1}", gearName.ToLogString(), values.GetString());
            }

            sb.Clear();
            sb.Append("Gear_Desc_");
            sb.Append(gearName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        /// <summary>
        /// Same logging and formatting as GetGearDesc, but with the "Gear_Desc_Selected_" key.
        /// </summary>
        public static string GetSelectedGearDesc(GearNames gearName, float[] values)
        {
            if (values?.Length > 0)
            {
                LogInfo("{0}, {1}", gearName.ToLogString(), values.GetString());
            }

            sb.Clear();
            sb.Append("Gear_Desc_Selected_");
            sb.Append(gearName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            return GetString(data, values);
        }

        public static string[] GetRiskGearDesc(int gearTID, float[] values)
        {
            var name = BitConvert.IntToEnum32<GearNames>(gearTID);
            return GetRiskGearDesc(name, values);
        }

        /// <summary>
        /// Returns exactly two strings, one each from the "Gear_Risk_Desc1_" and "Gear_Risk_Desc2_"
        /// entries, both filled from the same values. Either element is null when its entry is
        /// missing.
        /// </summary>
        public static string[] GetRiskGearDesc(GearNames gearName, float[] values)
        {
            sb.Clear();
            sb.Append("Gear_Risk_Desc1_");
            sb.Append(gearName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringDataClone(key);
            // This call replaces the array's values with their absolute values, so the second
            // description receives the already absolute numbers.
            var desc1 = GetString(data, values);

            sb.Clear();
            sb.Append("Gear_Risk_Desc2_");
            sb.Append(gearName.ToString());
            key = sb.ToString();
            data = JsonDataManager.FindStringDataClone(key);
            var desc2 = GetString(data, values);
            return new string[] { desc1, desc2 };
        }

        public static string GetGearStory(int gearTID)
        {
            var name = BitConvert.IntToEnum32<GearNames>(gearTID);
            return GetGearStory(name);
        }

        /// <summary>
        /// Returns an empty string when the story is missing, so callers can concatenate it without
        /// a null check. When present, the text is quoted and colored cyan.
        /// </summary>
        public static string GetGearStory(GearNames gearName)
        {
            sb.Clear();
            sb.Append("Gear_Story_");
            sb.Append(gearName.ToString());
            var key = sb.ToString();
            var story = JsonDataManager.FindStringClone(key);

            if (string.IsNullOrEmpty(story))
            {
                return "";
            }

            return $"<color=#00FFFF>'{story}'</color>";
        }

        /// <summary>
        /// Converts the id to a Grades value and returns the colored grade name.
        /// </summary>
        public static string GetGrade(int gradeTID)
        {
            var grade = BitConvert.IntToEnum32<Grades>(gradeTID);
            return GetGradeName(grade);
        }

        /// <summary>
        /// Looks up the grade label, then a color entry chosen by the switch below. A grade with a
        /// color entry is tinted with that entry's color converted to hex.
        /// </summary>
        public static string GetGradeName(Grades grade)
        {
            sb.Clear();
            sb.Append("Grade_");
            sb.Append(grade.ToString());
            var key = sb.ToString();
            var gradeName = JsonDataManager.FindStringClone(key);

            ColorData data = null;
            switch (grade)
            {
                case Grades.Normal:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextNormal);
                        break;
                    }
                case Grades.Rare:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextRare);
                        break;
                    }
                case Grades.Epic:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextEpic);
                        break;
                    }
                case Grades.Legendary:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextLegendary);
                        break;
                    }
                case Grades.Hero:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextHero);
                        break;
                    }
                case Grades.Active:
                    {
                        data = JsonDataManager.FindColorDataClone(ColorNames.TextActive);
                        break;
                    }
                // Grades outside the six listed cases skip the color lookup and use the named
                // color white.
                default:
                    {
                        return $"<color=white>{gradeName}</color>";
                    }
            }

            // When a listed grade has no color entry, the label is returned without a tag instead
            // of being tinted.
            if (data != null)
            {
                var c = data.Color;
                var hex = ColorEx.ColorToHex(c);
                return $"<color={hex}>{gradeName}</color>";
            }
            return gradeName;
        }

        /// <summary>
        /// Fills the literal "MAX" into the colored level format, in the same slot GetColorLevel
        /// uses for a number.
        /// </summary>
        public static string GetLevelMax()
        {
            var format = JsonDataManager.FindStringClone("LevelColorFormat");
            var str = string.Format(format, "MAX");
            return str;
        }

        /// <summary>
        /// Plain level text: the "LevelFormat" entry with the level, formatted by ToPriceString, in
        /// slot {0}.
        /// </summary>
        public static string GetLevel(int level)
        {
            var format = JsonDataManager.FindStringClone("LevelFormat");
            var str = string.Format(format, level.ToPriceString());
            return str;
        }

        /// <summary>
        /// Same as GetLevel but uses the "LevelColorFormat" entry.
        /// </summary>
        public static string GetColorLevel(int level)
        {
            var format = JsonDataManager.FindStringClone("LevelColorFormat");
            var str = string.Format(format, level.ToPriceString());
            return str;
        }

        /// <summary>
        /// Puts the current level in {0} and the next level in {1}. Example: level 4 fills 4 and 5
        /// through ToPriceString.
        /// </summary>
        public static string GetLevelNext(int level)
        {
            var format = JsonDataManager.FindStringClone("LevelUpFormat");
            var str = string.Format(format, level.ToPriceString(), (level + 1).ToPriceString());
            return str;
        }

        /// <summary>
        /// Lower-cased enum identifier. Each ToLowerString overload is the same operation for a
        /// different enum type.
        /// </summary>
        public static string ToLowerString(this CharacterNames name)
        {
            return name.ToString().ToLower();
        }
        
        public static string ToLowerString(this WeaponNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this EnhanceNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this HitmarkNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this ProjectileNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this BuffNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this CoreNames name)
        {
            return name.ToString().ToLower();
        }

        public static string ToLowerString(this GearNames name)
        {
            return name.ToString().ToLower();
        }

        public static string GetStageName(int statTID)
        {
            var name = BitConvert.IntToEnum32<StageNames>(statTID);
            return GetStageName(name);
        }

        /// <summary>
        /// Plain name lookup under "Stage_Name_", with no fallback for a missing entry.
        /// </summary>
        public static string GetStageName(StageNames statName)
        {
            sb.Clear();
            sb.Append("Stage_Name_");
            sb.Append(statName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// Formats the locked-port entry with count in slot {0}. The stage name does not affect the
        /// result.
        /// </summary>
        public static string GetStageState(StageNames stageName, int count)
        {
            var format = JsonDataManager.FindStringClone(kPortStateLockedStringKey);
            var str = string.Format(format, count);
            return str;
        }

        /// <summary>
        /// Gets the buff's stat values at the level from BuffEx, then formats the entry keyed by
        /// the bare buff name. This follows the same no-prefix key rule as the cooking description.
        /// </summary>
        public static string GetDifficultyDesc(BuffNames buffName, int level)
        {
            var debuffValues = BuffEx.GetBuffStatValuesToString(buffName, 1, level);
            var desc = GetString(JsonDataManager.FindStringDataClone($"{buffName}"), debuffValues);
            return desc;
        }

        public static string GetStatName(int statTID)
        {
            var name = BitConvert.IntToEnum32<StatNames>(statTID);
            return GetStatName(name);
        }

        public static string GetStatName(StatNames statName)
        {
            sb.Clear();
            sb.Append("Stat_Name_");
            sb.Append(statName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            // On a missing entry the builder still holds the key, so the fallback is the key
            // itself. Example: a stat with no entry shows "Stat_Name_" followed by the stat name.
            if (string.IsNullOrEmpty(data))
            {
                return sb.ToString();
            }
            return data;
        }

        /// <summary>
        /// The buff notice and debuff notice lookups share a stat name but use separate prefixes,
        /// so each has its own text.
        /// </summary>
        public static string GetStatBuffNotice(StatNames statName)
        {
            sb.Clear();
            sb.Append("Stat_Apply_Buff_");
            sb.Append(statName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetStatDebuffNotice(StatNames statName)
        {
            sb.Clear();
            sb.Append("Stat_Apply_Debuff_");
            sb.Append(statName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// The buff, state and raw-string overloads all share the "State_Name_" prefix. A BuffNames
        /// value and a StateNames value with the same identifier therefore resolve to the same
        /// entry.
        /// </summary>
        public static string GetStateName(BuffNames buffName)
        {
            sb.Clear();
            sb.Append("State_Name_");
            sb.Append(buffName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetStateName(StateNames stateName)
        {
            sb.Clear();
            sb.Append("State_Name_");
            sb.Append(stateName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// Appends the caller's text unchanged. Passing a name that already includes the prefix
        /// would double it.
        /// </summary>
        public static string GetStateName(string content)
        {
            sb.Clear();
            sb.Append("State_Name_");
            sb.Append(content);
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        /// <summary>
        /// Speaker keys come from free text rather than an enum, so the suffix has to match the
        /// table's spelling exactly.
        /// </summary>
        public static string GetSpeakerName(string speakerName)
        {
            sb.Clear();
            sb.Append("Speaker_Name_");
            sb.Append(speakerName);
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetWeaponName(int weaponTID)
        {
            var name = BitConvert.IntToEnum32<WeaponNames>(weaponTID);
            return GetWeaponName(name);
        }

        public static string GetWeaponName(WeaponNames weaponName)
        {
            sb.Clear();
            sb.Append("Weapon_Name_");
            sb.Append(weaponName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetColorWeaponName(int weaponTID)
        {
            var name = BitConvert.IntToEnum32<WeaponNames>(weaponTID);
            return GetColorWeaponName(name);
        }

        /// <summary>
        /// Builds the name, then reuses the same builder to wrap it in a color tag. The key is read
        /// into a local before the second clear, so the lookup is not affected.
        /// </summary>
        public static string GetColorWeaponName(WeaponNames weaponName)
        {
            sb.Clear();
            sb.Append("Weapon_Name_");
            sb.Append(weaponName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);

            // The tint comes from ColorEx.ToTextColor for this weapon, converted to hex for the
            // tag.
            var color = ColorEx.ColorToHex(ColorEx.ToTextColor(weaponName, 1f));

            // If the name entry is missing, data appends as empty, leaving an empty colored tag
            // rather than null.
            sb.Clear();
            sb.Append("<color=");
            sb.Append(color);
            sb.Append(">");
            sb.Append(data);
            sb.Append("</color>");
            return sb.ToString();
        }

        public static string GetWeaponDesc(int weaponTID)
        {
            var name = BitConvert.IntToEnum32<WeaponNames>(weaponTID);
            return GetWeaponDesc(name);
        }

        public static string GetWeaponDesc(WeaponNames weaponName)
        {
            sb.Clear();
            sb.Append("Weapon_Desc_");
            sb.Append(weaponName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetWeaponDetails(int weaponTID)
        {
            var name = BitConvert.IntToEnum32<WeaponNames>(weaponTID);
            return GetWeaponDetails(name);
        }

        public static string GetWeaponDetails(WeaponNames weaponName)
        {
            sb.Clear();
            sb.Append("Weapon_Details_");
            sb.Append(weaponName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetEnhanceName(int enhanceTID)
        {
            var name = BitConvert.IntToEnum32<EnhanceNames>(enhanceTID);
            return GetEnhanceName(name);
        }

        /// <summary>
        /// Falls back to the enum identifier when the enhance name entry is missing or empty.
        /// </summary>
        public static string GetEnhanceName(EnhanceNames enhanceName)
        {
            sb.Clear();
            sb.Append("WeaponEnhance_Name_");
            sb.Append(enhanceName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            if (string.IsNullOrEmpty(data))
            {
                return enhanceName.ToString();
            }
            return data;
        }

        /// <summary>
        /// These two single-argument overloads default to level 1 before handing off to the
        /// level-taking versions.
        /// </summary>
        public static string GetEnhanceDesc(int enhanceTID)
        {
            return GetEnhanceDesc(enhanceTID, 1);
        }

        public static string GetEnhanceDesc(EnhanceNames enhanceName)
        {
            return GetEnhanceDesc(enhanceName, 1);
        }

        public static string GetEnhanceDesc(int enhanceTID, int level)
        {
            var name = BitConvert.IntToEnum32<EnhanceNames>(enhanceTID);
            return GetEnhanceDesc(name, level);
        }

        /// <summary>
        /// Values come from WeaponEx for the enhance at this level. They are logged when there are
        /// any, then formatted into the "WeaponEnhance_Desc_" entry.
        /// </summary>
        public static string GetEnhanceDesc(EnhanceNames enhanceName, int level)
        {
            var values = WeaponEx.GetValuesForString(enhanceName, level);

            if (values?.Length > 0)
            {
                LogInfo("{0}, {1}", enhanceName.ToLogString(), values.GetString());
            }

            sb.Clear();
            sb.Append("WeaponEnhance_Desc_");
            sb.Append(enhanceName.ToString());
            // Despite the variable name, this is the lookup key, which the private overload uses
            // to fetch the StringData.
            var format = sb.ToString();
            return GetEnhanceDesc(format, values);
        }

        private static string GetEnhanceDesc(string stringKey, float[] values)
        {
            var data = JsonDataManager.FindStringDataClone(stringKey);
            return GetString(data, values);
        }

        public static string GetWeaponPassiveName(int weaponPassiveTID)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveName(name);
        }

        public static string GetWeaponPassiveName(WeaponPassiveNames weaponPassiveName)
        {
            sb.Clear();
            sb.Append("WeaponPassive_Name_");
            sb.Append(weaponPassiveName.ToString());
            var key = sb.ToString();
            string data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetWeaponPassiveName(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveName(name, level);
        }

        /// <summary>
        /// A positive level appends the colored level text after a space, as in the name followed
        /// by GetColorLevel(level). A level of zero or less returns the bare name.
        /// </summary>
        public static string GetWeaponPassiveName(WeaponPassiveNames weaponPassiveName, int level)
        {
            sb.Clear();
            sb.Append("WeaponPassive_Name_");
            sb.Append(weaponPassiveName.ToString());
            var key = sb.ToString();
            string data = JsonDataManager.FindStringClone(key);
            if (level > 0)
            {
                var levelStr = GetColorLevel(level);
                return $"{data} {levelStr}";
            }
            else
            {
                return data;
            }
        }

        public static string GetWeaponPassiveNameWithLocked(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveNameWithLocked(name, level);
        }

        /// <summary>
        /// Same shape as the colored version but appends the plain GetLevel text, with no color
        /// format.
        /// </summary>
        public static string GetWeaponPassiveNameWithLocked(WeaponPassiveNames weaponPassiveName, int level)
        {
            sb.Clear();
            sb.Append("WeaponPassive_Name_");
            sb.Append(weaponPassiveName.ToString());
            var key = sb.ToString();
            string data = JsonDataManager.FindStringClone(key);
            if (level > 0)
            {
                var levelStr = GetLevel(level);
                return $"{data} {levelStr}";
            }
            else
            {
                return data;
            }
        }

        public static string GetWeaponPassiveNameWithSelect(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveNameWithSelect(name, level);
        }

        /// <summary>
        /// Appends GetLevelNext text showing the current and next level. Example: level 2 adds the
        /// level format filled with 2 and 3.
        /// </summary>
        public static string GetWeaponPassiveNameWithSelect(WeaponPassiveNames weaponPassiveName, int level)
        {
            sb.Clear();
            sb.Append("WeaponPassive_Name_");
            sb.Append(weaponPassiveName.ToString());
            var key = sb.ToString();
            string data = JsonDataManager.FindStringClone(key);
            if (level > 0)
            {
                var levelStr = GetLevelNext(level);
                return $"{data} {levelStr}";
            }
            else
            {
                return data;
            }
        }

        public static string GetWeaponPassiveDesc(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveDesc(name, level);
        }

        /// <summary>
        /// Formats the passive's description with the values WeaponEx gives for this level.
        /// </summary>
        public static string GetWeaponPassiveDesc(WeaponPassiveNames weaponPassiveName, int level)
        {
            var values = WeaponEx.GetValuesForString(weaponPassiveName, level);

            sb.Clear();
            sb.Append("WeaponPassive_Desc_");
            sb.Append(weaponPassiveName.ToString());
            return GetWeaponPassiveDesc(sb.ToString(), values);
        }

        public static string GetWeaponPassiveDescWithSelected(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveDescWithSelected(name, level);
        }

        /// <summary>
        /// Uses the values for level + 1 under the same key. Example: level 2 shows the numbers for
        /// level 3, which previews the next upgrade.
        /// </summary>
        public static string GetWeaponPassiveDescWithSelected(WeaponPassiveNames weaponPassiveName, int level)
        {
            var values = WeaponEx.GetValuesForString(weaponPassiveName, level + 1);

            sb.Clear();
            sb.Append("WeaponPassive_Desc_");
            sb.Append(weaponPassiveName.ToString());
            return GetWeaponPassiveDesc(sb.ToString(), values);
        }

        public static string GetWeaponPassiveDescWithLocked(int weaponPassiveTID, int level)
        {
            var name = BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID);
            return GetWeaponPassiveDescWithLocked(name, level);
        }

        /// <summary>
        /// Reads the separate "WeaponPassive_Desc_Locked_" entry while using the values for the
        /// current level.
        /// </summary>
        public static string GetWeaponPassiveDescWithLocked(WeaponPassiveNames weaponPassiveName, int level)
        {
            var values = WeaponEx.GetValuesForString(weaponPassiveName, level);

            sb.Clear();
            sb.Append("WeaponPassive_Desc_Locked_");
            sb.Append(weaponPassiveName.ToString());
            return GetWeaponPassiveDesc(sb.ToString(), values);
        }

        /// <summary>
        /// Shared tail for the passive descriptions: fetch the StringData by key and format it
        /// through GetString.
        /// </summary>
        private static string GetWeaponPassiveDesc(string stringKey, float[] values)
        {
            var data = JsonDataManager.FindStringDataClone(stringKey);
            return GetString(data, values);
        }

        /// <summary>
        /// The warning key is "Warning_" plus the enum identifier, built with interpolation instead
        /// of the shared builder.
        /// </summary>
        public static string GetWarningText(WarningTypes WarningStringName)
        {
            var str = JsonDataManager.FindStringClone($"Warning_{WarningStringName}");
            return str;
        }
        
        public static string GetCommandName(CommandNames commandName)
        {
            sb.Clear();
            sb.Append("Command_");
            sb.Append(commandName.ToString());
            var key = sb.ToString();
            var data = JsonDataManager.FindStringClone(key);
            return data;
        }

        public static string GetPassiveName(PassiveNames passiveName)
        {
            var str = JsonDataManager.FindStringClone($"Passive_Name_{passiveName}");
            return str;
        }

        /// <summary>
        /// Fills a table entry's text with up to six values, using the entry's declared argument
        /// count and not the array length. Extra values are ignored.
        /// </summary>
        public static string GetString(StringData data, float[] values)
        {
            if (data == null)
            {
                // A missing entry yields null, which many callers pass straight back to the UI.
                return null;
            }
            else if (values == null)
            {
                // With no values, the raw text comes back unformatted, so any placeholders show up
                // literally.
                return data.GetString();
            }
            else if (data.Arguments > values.Length)
            {
                // Too few values logs an error with the entry ID and counts plus each supplied
                // value, then returns the raw text instead of formatting. This avoids an exception
                // from string.Format.
                Log.Error("스트링 데이터의 인자 수보다 매개변수의 수가 적습니다. {0}, Argument:{1}/{2}", data.ID, values.Length, data.Arguments);
                for (int i = 0; i < values.Length; i++)
                {
                    Log.Error("{0}", values[i]);
                }
                return data.GetString();
            }

            // Overwrites the caller's array with absolute values, so negative numbers print
            // without a minus sign and the caller's array stays changed after the call. Example:
            // {-5, 10} becomes {5, 10}.
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Mathf.Abs(values[i]);
            }
            // Example: Arguments 2 with values {5, 10, 3} formats only 5 and 10.
            switch (data.Arguments)
            {
                case 1:
                    return string.Format(data.GetString(), values[0]);

                case 2:
                    return string.Format(data.GetString(), values[0], values[1]);

                case 3:
                    return string.Format(data.GetString(), values[0], values[1], values[2]);

                case 4:
                    return string.Format(data.GetString(), values[0], values[1], values[2], values[3]);

                case 5:
                    return string.Format(data.GetString(), values[0], values[1], values[2], values[3], values[4]);

                case 6:
                    return string.Format(data.GetString(), values[0], values[1], values[2], values[3], values[4], values[5]);

                default:
                    // A declared count of 0 or above 6 reaches this break, and the raw text is
                    // returned.
                    break;
            }
            return data.GetString();
        }

        /// <summary>
        /// Interleaves two arrays, current then new, across at most eight slots. For n declared
        /// arguments, values must supply ceil(n/2) entries and newValues floor(n/2) entries.
        /// Example: n = 5 reads values[0..2] and newValues[0..1].
        /// </summary>
        public static string GetString(StringData data, float[] values, float[] newValues)
        {
            if (data == null)
            {
                return null;
            }
            else if (data.Arguments > values.Length + newValues.Length)
            {
                // The check compares against the combined length of both arrays, while the logged
                // count is only values.Length. Each array's contents are logged before the raw
                // text is returned.
                Log.Error("스트링 데이터의 인자 수보다 매개변수의 수가 적습니다. {0}, Argument:{1}/{2}", data.ID, values.Length, data.Arguments);
                for (int i = 0; i < values.Length; i++)
                {
                    Log.Error("{0}", values[i]);
                }
                for (int i = 0; i < newValues.Length; i++)
                {
                    Log.Error("{0}", newValues[i]);
                }
                return data.GetString();
            }

            // Both arrays are made absolute in place, so the caller's arrays stay changed after
            // the call.
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Mathf.Abs(values[i]);
            }
            for (int i = 0; i < newValues.Length; i++)
            {
                newValues[i] = Mathf.Abs(newValues[i]);
            }
            // Slot order alternates values[i] with newValues[i]. An odd count ends on a values
            // entry with no matching new value.
            switch (data.Arguments)
            {
                case 1:
                    return string.Format(data.GetString(), values[0]);

                case 2:
                    return string.Format(data.GetString(), values[0], newValues[0]);

                case 3:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1]);

                case 4:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1], newValues[1]);

                case 5:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1], newValues[1], values[2]);

                case 6:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1], newValues[1], values[2], newValues[2]);

                case 7:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1], newValues[1], values[2], newValues[2], values[3]);

                case 8:
                    return string.Format(data.GetString(), values[0], newValues[0], values[1], newValues[1], values[2], newValues[2], values[3], newValues[3]);

                default:
                    break;
            }
            return data.GetString();
        }

        /// <summary>
        /// The number of values actually supplied, from 1 to 6, selects the argument count here,
        /// since a bare format carries no declared count. An empty or null format returns null.
        /// </summary>
        public static string GetString(string format, float[] values)
        {
            if (string.IsNullOrEmpty(format))
            {
                return null;
            }
            else if (values == null)
            {
                // With no values, the format is returned unchanged.
                return format;
            }

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Mathf.Abs(values[i]);
            }

            // Zero values or more than six fall through, and the format is returned unformatted.
            switch (values.Length)
            {
                case 1:
                    return string.Format(format, values[0]);

                case 2:
                    return string.Format(format, values[0], values[1]);

                case 3:
                    return string.Format(format, values[0], values[1], values[2]);

                case 4:
                    return string.Format(format, values[0], values[1], values[2], values[3]);

                case 5:
                    return string.Format(format, values[0], values[1], values[2], values[3], values[4]);

                case 6:
                    return string.Format(format, values[0], values[1], values[2], values[3], values[4], values[5]);
            }
            return format;
        }

        /// <summary>
        /// String version of the same positional fill. The values are used as given, with no
        /// absolute-value step.
        /// </summary>
        public static string GetString(string format, string[] values)
        {
            if (string.IsNullOrEmpty(format))
            {
                return null;
            }
            else if (values == null)
            {
                return format;
            }

            switch (values.Length)
            {
                case 1:
                    return string.Format(format, values[0]);

                case 2:
                    return string.Format(format, values[0], values[1]);

                case 3:
                    return string.Format(format, values[0], values[1], values[2]);

                case 4:
                    return string.Format(format, values[0], values[1], values[2], values[3]);

                case 5:
                    return string.Format(format, values[0], values[1], values[2], values[3], values[4]);

                case 6:
                    return string.Format(format, values[0], values[1], values[2], values[3], values[4], values[5]);
            }
            return format;
        }

        /// <summary>
        /// Logging helper that joins one to six values with ", ". A null array, an empty one, or
        /// one with more than six values gives "".
        /// </summary>
        private static string GetString(this float[] values)
        {
            if (values == null)
            {
                return "";
            }

            switch (values.Length)
            {
                case 1:
                    return $"{values[0]}";

                case 2:
                    return $"{values[0]}, {values[1]}";

                case 3:
                    return $"{values[0]}, {values[1]}, {values[2]}";

                case 4:
                    return $"{values[0]}, {values[1]}, {values[2]}, {values[3]}";

                case 5:
                    return $"{values[0]}, {values[1]}, {values[2]}, {values[3]}, {values[4]}";

                case 6:
                    return $"{values[0]}, {values[1]}, {values[2]}, {values[3]}, {values[4]}, {values[5]}";
            }
            return "";
        }

        /// <summary>
        /// Sends the message to AssetManager under the String log category.
        /// </summary>
        private static void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.String, format, args);
        }
    }
}
