/*
 * Maps game enums (character traits, grades, weapons, core types) to ColorNames entries and reads
 * their colors and emission intensities through JsonDataManager.FindColorDataClone, and converts
 * between Color32 and six-digit hex text through two static caches. The ToColorName methods choose
 * the entry; the ToColor, ToTextColor, ToBlendColor and ToEmissionColor methods either call them
 * or repeat the same mapping inline. Unmatched enum values fall back to Color.white,
 * ColorNames.None, EmissionClear or a fixed intensity without calling the data manager. Both
 * caches are plain static dictionaries with no locking and no eviction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public static class ColorEx
    {
        /// <summary>
        /// Keyed by the whole Color32, alpha included, though the text drops alpha, so colors
        /// differing only in alpha get separate entries with the same string; nothing here removes
        /// entries, so one accumulates per distinct color.
        /// </summary>
        private static Dictionary<Color32, string> colorHexCache = new Dictionary<Color32, string>();

        /// <summary>
        /// Produces "#RRGGBB": (255, 128, 0, any alpha) becomes "#FF8000"; the first call per color
        /// builds the string and later calls return the cached one.
        /// </summary>
        public static string ColorToHex(Color32 color)
        {
            if (colorHexCache.TryGetValue(color, out string hexString))
            {
                return hexString;
            }

            // X2 pads each byte to two uppercase hex digits, so 5 becomes "05" and the result is
            // always seven characters long.
            hexString =
                "#"
                + color.r.ToString("X2")
                + color.g.ToString("X2")
                + color.b.ToString("X2");

            hexString = hexString.ToUpper();

            // The assignment expression stores the string and returns it in one step.
            return colorHexCache[color] = hexString;
        }

        /// <summary>
        /// Case-insensitive keys let "ff8000" and "FF8000" share one entry; keys are the bare six
        /// digits with no '#'.
        /// </summary>
        private static Dictionary<string, Color> hexColorCache = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Accepts exactly six hex digits with no '#', so "#FF8000" (length 7) throws. Example:
        /// "FF8000" with alpha 0.5 gives r 1, g 128/255 ≈ 0.502, b 0, a 0.5.
        /// </summary>
        public static Color HexToColor(this string hex, float alpha = 1.0f)
        {
            // Color is a struct, so setting alpha changes only this local copy; the cached entry
            // keeps its value and each caller gets its own alpha. The lookup runs before the
            // length check, so a null hex throws from the dictionary.
            if (hexColorCache.TryGetValue(hex, out Color color))
            {
                color.a = alpha;
                return color;
            }

            if (hex.Length != 6)
            {
                throw new Exception("Invalid length for hex color provided");
            }

            // byte.Parse throws FormatException on a non-hex pair such as "GG"; nothing is cached
            // then, because the store happens last.
            var r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            var g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            var b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

            // The implicit Color32 to Color conversion divides each channel by 255; the 255 alpha
            // is then replaced by the caller's value, which every later cache hit overwrites
            // again.
            color = new Color32(r, g, b, 255);
            color.a = alpha;
            return hexColorCache[hex] = color;
        }

        /// <summary>
        /// None goes straight to opaque white with no data lookup; otherwise the color, alpha
        /// included, comes unchanged from the looked-up ColorData.
        /// </summary>
        public static Color ToColor(this CharacterTraitTypes passiveType)
        {
            ColorNames colorName = ToColorName(passiveType);
            if (colorName == ColorNames.None)
            {
                return Color.white;
            }

            ColorData colorData = JsonDataManager.FindColorDataClone(colorName);
            return colorData.Color;
        }

        /// <summary>
        /// Same lookup as the overload above, but only r, g and b are kept and alpha is replaced;
        /// the None fallback is opaque white whatever alpha is passed.
        /// </summary>
        public static Color ToColor(this CharacterTraitTypes passiveType, float alpha)
        {
            ColorNames colorName = ToColorName(passiveType);
            if (colorName == ColorNames.None)
            {
                return Color.white;
            }

            ColorData colorData = JsonDataManager.FindColorDataClone(colorName);
            return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
        }

        /// <summary>
        /// Only the four listed traits have a color name; any other value yields None, which both
        /// ToColor overloads turn into white.
        /// </summary>
        public static ColorNames ToColorName(this CharacterTraitTypes passiveType)
        {
            switch (passiveType)
            {
                case CharacterTraitTypes.Attack:
                    return ColorNames.TextPassiveTypeAttack;

                case CharacterTraitTypes.Defense:
                    return ColorNames.TextPassiveTypeDefense;

                case CharacterTraitTypes.Tech:
                    return ColorNames.TextPassiveTypeTech;

                case CharacterTraitTypes.Assist:
                    return ColorNames.TextPassiveTypeAssist;

                default:
                    return ColorNames.None;
            }
        }

        /// <summary>
        /// Mirrors the trait overload: grades with a color name use the data color with its own
        /// alpha, any other grade returns opaque white.
        /// </summary>
        public static Color ToColor(this Grades grade)
        {
            ColorNames colorName = ToColorName(grade);
            if (colorName == ColorNames.None)
            {
                return Color.white;
            }

            ColorData colorData = JsonDataManager.FindColorDataClone(colorName);
            return colorData.Color;
        }

        public static Color ToColor(this Grades grade, float alpha)
        {
            ColorNames colorName = ToColorName(grade);
            if (colorName == ColorNames.None)
            {
                return Color.white;
            }

            ColorData colorData = JsonDataManager.FindColorDataClone(colorName);
            return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
        }

        /// <summary>
        /// Seven grades have a color name; any other Grades value, cast integers included, reaches
        /// the None return after the switch.
        /// </summary>
        public static ColorNames ToColorName(this Grades grade)
        {
            switch (grade)
            {
                case Grades.Normal:
                    return ColorNames.TextNormal;
                case Grades.Rare:
                    return ColorNames.TextRare;
                case Grades.Epic:
                    return ColorNames.TextEpic;
                case Grades.Legendary:
                    return ColorNames.TextLegendary;
                case Grades.Hero:
                    return ColorNames.TextHero;
                case Grades.Risk:
                    return ColorNames.TextRisk;
                case Grades.Active:
                    return ColorNames.TextActive;
            }

            return ColorNames.None;
        }

        /// <summary>
        /// Five weapons map to their Text entries with rgb from the data and the given alpha; any
        /// other weapon returns Color.white, whose alpha is 1 regardless of the argument.
        /// </summary>
        public static Color ToTextColor(this WeaponNames weaponName, float alpha = 1.0f)
        {
            switch (weaponName)
            {
                case WeaponNames.Chainsaw:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextChainsaw);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Axe:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextAxe);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Gun:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextGun);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Blade:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextBlade);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Katana:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextKatana);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
            }

            return Color.white;
        }

        /// <summary>
        /// Same shape as ToTextColor but uses the Emission entries, the same ones ToColorName and
        /// ToEmissionColorName return for these weapons.
        /// </summary>
        public static Color ToEmissionColor(this WeaponNames weaponName, float alpha = 1.0f)
        {
            switch (weaponName)
            {
                case WeaponNames.Chainsaw:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionChainsaw);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Axe:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionAxe);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Gun:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionGun);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Blade:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionBlade);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case WeaponNames.Katana:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionKatana);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
            }

            return Color.white;
        }

        /// <summary>
        /// Reads Intensity from the same Emission entries ToEmissionColor uses; unmatched weapons
        /// give 0, while the CoreTypes overload falls back to 1.
        /// </summary>
        public static float ToEmissionIntensity(this WeaponNames weaponName)
        {
            switch (weaponName)
            {
                case WeaponNames.Chainsaw:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionChainsaw);
                        return colorData.Intensity;
                    }
                case WeaponNames.Axe:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionAxe);
                        return colorData.Intensity;
                    }
                case WeaponNames.Gun:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionGun);
                        return colorData.Intensity;
                    }
                case WeaponNames.Blade:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionBlade);
                        return colorData.Intensity;
                    }
                case WeaponNames.Katana:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionKatana);
                        return colorData.Intensity;
                    }
            }

            return 0.0f;
        }

        /// <summary>
        /// Same mapping as ToEmissionColorName below except the fallback: None here, EmissionClear
        /// there.
        /// </summary>
        public static ColorNames ToColorName(this WeaponNames weaponName)
        {
            switch (weaponName)
            {
                case WeaponNames.Chainsaw:
                    return ColorNames.EmissionChainsaw;
                case WeaponNames.Axe:
                    return ColorNames.EmissionAxe;
                case WeaponNames.Gun:
                    return ColorNames.EmissionGun;
                case WeaponNames.Blade:
                    return ColorNames.EmissionBlade;
                case WeaponNames.Katana:
                    return ColorNames.EmissionKatana;
            }

            return ColorNames.None;
        }

        /// <summary>
        /// Any weapon outside the five listed falls back to EmissionClear rather than None.
        /// </summary>
        public static ColorNames ToEmissionColorName(this WeaponNames weaponName)
        {
            switch (weaponName)
            {
                case WeaponNames.Chainsaw:
                    return ColorNames.EmissionChainsaw;
                case WeaponNames.Axe:
                    return ColorNames.EmissionAxe;
                case WeaponNames.Gun:
                    return ColorNames.EmissionGun;
                case WeaponNames.Blade:
                    return ColorNames.EmissionBlade;
                case WeaponNames.Katana:
                    return ColorNames.EmissionKatana;
            }

            return ColorNames.EmissionClear;
        }

        /// <summary>
        /// Covers Electric, Ignition and Frozen only; Wind and every other core type return opaque
        /// white, even though ToColorName(coreType, ColorTypes.Text) maps Wind to TextWind.
        /// </summary>
        public static Color ToTextColor(this CoreTypes coreType, float alpha = 1.0f)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextElectric);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Ignition:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextIgnition);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Frozen:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.TextFrozen);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
            }

            return Color.white;
        }

        /// <summary>
        /// With the default alpha of 0, a call that omits alpha returns the blend rgb fully
        /// transparent, while the white fallback stays opaque.
        /// </summary>
        public static Color ToBlendColor(this CoreTypes coreType, float alpha = 0.0f)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.BlendElectricShock);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Ignition:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.BlendBurn);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Frozen:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.BlendFrozen);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
            }

            return Color.white;
        }

        /// <summary>
        /// Emission version of ToTextColor, with the same three cases and white fallback.
        /// </summary>
        public static Color ToEmissionColor(this CoreTypes coreType, float alpha = 1.0f)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionElectric);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Ignition:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionIgnition);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
                case CoreTypes.Frozen:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionFrozen);
                        return new Color(colorData.Color.r, colorData.Color.g, colorData.Color.b, alpha);
                    }
            }

            return Color.white;
        }

        /// <summary>
        /// Unmatched core types report intensity 1, whereas the weapon overload reports 0.
        /// </summary>
        public static float ToEmissionIntensity(this CoreTypes coreType)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionElectric);
                        return colorData.Intensity;
                    }
                case CoreTypes.Ignition:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionIgnition);
                        return colorData.Intensity;
                    }
                case CoreTypes.Frozen:
                    {
                        ColorData colorData = JsonDataManager.FindColorDataClone(ColorNames.EmissionFrozen);
                        return colorData.Intensity;
                    }
            }

            return 1.0f;
        }

        /// <summary>
        /// A colorType with no case leaves the inner switch through break and ends at None. Frozen
        /// has no Blend case, so (Frozen, Blend) gives None although ToBlendColor uses BlendFrozen;
        /// Wind returns TextWind whatever colorType is asked, so (Wind, Emission) gives TextWind.
        /// </summary>
        public static ColorNames ToColorName(this CoreTypes coreType, ColorTypes colorType)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    {
                        switch (colorType)
                        {
                            case ColorTypes.Text:
                                return ColorNames.TextElectric;
                            case ColorTypes.Emission:
                                return ColorNames.EmissionElectric;
                            case ColorTypes.Blend:
                                return ColorNames.BlendElectricShock;
                        }
                    }
                    break;

                case CoreTypes.Ignition:
                    {
                        switch (colorType)
                        {
                            case ColorTypes.Text:
                                return ColorNames.TextIgnition;
                            case ColorTypes.Emission:
                                return ColorNames.EmissionIgnition;
                            case ColorTypes.Blend:
                                return ColorNames.BlendBurn;
                        }
                    }
                    break;

                case CoreTypes.Frozen:
                    {
                        switch (colorType)
                        {
                            case ColorTypes.Text:
                                return ColorNames.TextFrozen;
                            case ColorTypes.Emission:
                                return ColorNames.EmissionFrozen;
                        }
                    }
                    break;

                case CoreTypes.Wind:
                    return ColorNames.TextWind;
            }

            return ColorNames.None;
        }

        /// <summary>
        /// Wind and any other unlisted type fall back to EmissionClear.
        /// </summary>
        public static ColorNames ToEmissionColorName(this CoreTypes coreType)
        {
            switch (coreType)
            {
                case CoreTypes.Electric:
                    return ColorNames.EmissionElectric;
                case CoreTypes.Ignition:
                    return ColorNames.EmissionIgnition;
                case CoreTypes.Frozen:
                    return ColorNames.EmissionFrozen;
            }

            return ColorNames.EmissionClear;
        }
    }
}
