/*
 * Converts numbers to display strings for prices, percentages, damage, values and clock-style
 * times, and to sprite-tag text for bitmap-font digits. The sprite converters share one two-pass
 * scheme. First, ToWordString formats the number with group separators and spells each digit and
 * the comma as a word. Then each caller maps those words to its own sprite index range or sprite
 * name. Numeric formats such as "N0", "F1" and "F2" follow the current culture's separators.
 */
namespace ObmeRix
{
    using UnityEngine;

    public static class ValueTypeEx
    {
        /// <summary>
        /// "N0" rounds to a whole number and inserts group separators, for example 12345.6 becomes
        /// "12,346" under a comma culture.
        /// </summary>
        public static string ToPriceString(this float self)
        {
            return self.ToString("N0");
        }

        /// <summary>
        /// Floors rather than rounds, so 0.256 becomes "25%". Only a value that differs from
        /// defaultValue is passed through ToSelectString.
        /// </summary>
        public static string ToPercentString(this float self, float defaultValue = 0.0f)
        {
            if (Mathf.Approximately(self, defaultValue))
            {
                return $"{Mathf.Floor(self * 100)}%";
            }

            return $"{Mathf.Floor(self * 100)}%".ToSelectString();
        }

        public static string ToPriceString(this int self)
        {
            // Custom digit placeholders give no group separator, and an int has no fraction, so
            // 1234 becomes "1234".
            return self.ToString("######.#");
        }

        public static string ToDamageString(this int self)
        {
            // "F1" always shows one decimal place, so 12 becomes "12.0".
            return self.ToString("F1");
        }

        public static string ToDamageString(this float self)
        {
            return self.ToString("F1");
        }

        public static string ToValueString(this float self)
        {
            return self.ToString("F2");
        }

        /// <summary>
        /// Returns only the minutes within the current hour: 3725 seconds gives 1 hour (held in the
        /// local named seconds), then (3725 - 3600) / 60 = 1 minute. Inputs below 60, including
        /// negatives, return 0.
        /// </summary>
        public static int ToMinute(this int self)
        {
            var seconds = 0;
            if (self >= 60 * 60)
            {
                // Integer division already truncates here, so FloorToInt only converts the result.
                seconds = Mathf.FloorToInt(self / (60 * 60));
            }

            if (self >= 60)
            {
                return Mathf.FloorToInt((self - (seconds * 60 * 60)) / 60);
            }

            return 0;
        }

        public static int ToMinute(this float self)
        {
            return Mathf.FloorToInt(self).ToMinute();
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds. With hours the result is "HH:MM:SS"
        /// (3725 gives "01:02:05"), with minutes only it is "MM:SS" (125 gives "02:05"), and
        /// otherwise it is "0:SS" (45 gives "0:45").
        /// </summary>
        public static string ToTimeString(this int self)
        {
            var hours = 0;
            var minutes = 0;
            var calcSeconds = 0;
            if (self >= 60 * 60)
            {
                hours = Mathf.FloorToInt(self / (60 * 60));
            }

            if (self >= 60)
            {
                calcSeconds = (self - (hours * 60 * 60));
                minutes = Mathf.FloorToInt(calcSeconds / 60);
            }

            // Whatever remains after subtracting the whole hours and minutes is the seconds field.
            // Below 60 it is the input itself.
            calcSeconds = Mathf.FloorToInt(self - (hours * 60 * 60) - (minutes * 60));

            if (hours > 0)
            {
                return $"{hours:00}:{minutes:00}:{calcSeconds:00}";
            }
            else if (minutes > 0)
            {
                return $"{minutes:00}:{calcSeconds:00}";
            }
            else
            {
                return $"0:{calcSeconds:00}";
            }
        }

        /// <summary>
        /// Same layout as the int version, but each part is floored, so 59.7 shows as "0:59". The
        /// floats hold whole numbers, so the "00" format prints no decimals.
        /// </summary>
        public static string ToTimeString(this float self)
        {
            var hours = 0f;
            var minutes = 0f;
            var calcSeconds = 0f;
            if (self >= 60 * 60)
            {
                hours = Mathf.FloorToInt(self / (60 * 60));
            }

            if (self >= 60)
            {
                calcSeconds = (self - (hours * 60 * 60));
                minutes = Mathf.FloorToInt(calcSeconds / 60);
            }

            calcSeconds = Mathf.FloorToInt(self - (hours * 60 * 60) - (minutes * 60));

            if (hours > 0)
            {
                return $"{hours:00}:{minutes:00}:{calcSeconds:00}";
            }
            else if (minutes > 0)
            {
                return $"{minutes:00}:{calcSeconds:00}";
            }
            else
            {
                return $"0:{calcSeconds:00}";
            }
        }

        /// <summary>
        /// Digits are spelled as words so the later passes can swap them for tags such as
        /// "&lt;sprite index=1&gt;" without rewriting the digits inside tags already inserted. For
        /// example, 1205 formats as "1,205" and becomes "oneresttwozerofive". Only a comma group
        /// separator is mapped, to "rest".
        /// </summary>
        static string ToWordString(this int self)
        {
            return self.ToString("N0")
                    .Replace("1", "one")
                    .Replace("2", "two")
                    .Replace("3", "three")
                    .Replace("4", "four")
                    .Replace("5", "five")
                    .Replace("6", "six")
                    .Replace("7", "seven")
                    .Replace("8", "eight")
                    .Replace("9", "nine")
                    .Replace("0", "zero")
                    .Replace(",", "rest");
        }

        /// <summary>
        /// Maps the words to sprite indices 0 to 8 for digits 1 to 9, 9 for zero and 10 for the
        /// separator. 1205 yields five consecutive sprite tags, 0, 10, 1, 9 and 4.
        /// </summary>
        public static string ToPriceSpriteString(this int self)
        {
            return self.ToWordString()
                    .Replace("one", "<sprite index=0>")
                    .Replace("two", "<sprite index=1>")
                    .Replace("three", "<sprite index=2>")
                    .Replace("four", "<sprite index=3>")
                    .Replace("five", "<sprite index=4>")
                    .Replace("six", "<sprite index=5>")
                    .Replace("seven", "<sprite index=6>")
                    .Replace("eight", "<sprite index=7>")
                    .Replace("nine", "<sprite index=8>")
                    .Replace("zero", "<sprite index=9>")
                    .Replace("rest", "<sprite index=10>");
        }

        /// <summary>
        /// Same mapping shifted by 11, to sprite indices 11 to 21.
        /// </summary>
        public static string ToPriceSpriteStringRed(this int self)
        {
            return self.ToWordString()
                    .Replace("one", "<sprite index=11>")
                    .Replace("two", "<sprite index=12>")
                    .Replace("three", "<sprite index=13>")
                    .Replace("four", "<sprite index=14>")
                    .Replace("five", "<sprite index=15>")
                    .Replace("six", "<sprite index=16>")
                    .Replace("seven", "<sprite index=17>")
                    .Replace("eight", "<sprite index=18>")
                    .Replace("nine", "<sprite index=19>")
                    .Replace("zero", "<sprite index=20>")
                    .Replace("rest", "<sprite index=21>");
        }

        /// <summary>
        /// Each listed stack name group uses its own 11-index block: 22 to 32, 33 to 43 or 44 to
        /// 54, in the same digit order as ToPriceSpriteString.
        /// </summary>
        public static string ToPriceSpriteStringStack(this int self, StackNames stackName)
        {
            string text = null;
            switch (stackName)
            {
                case StackNames.Ignition:
                case StackNames.SniperAmmo3Bleeding:
                case StackNames.RazorBleeding:
                case StackNames.GigaDrillBleeding:
                    text = self.ToWordString();
                    text = text.Replace("one", "<sprite index=22>");
                    text = text.Replace("two", "<sprite index=23>");
                    text = text.Replace("three", "<sprite index=24>");
                    text = text.Replace("four", "<sprite index=25>");
                    text = text.Replace("five", "<sprite index=26>");
                    text = text.Replace("six", "<sprite index=27>");
                    text = text.Replace("seven", "<sprite index=28>");
                    text = text.Replace("eight", "<sprite index=29>");
                    text = text.Replace("nine", "<sprite index=30>");
                    text = text.Replace("zero", "<sprite index=31>");
                    text = text.Replace("rest", "<sprite index=32>");
                    break;
                case StackNames.Frozen:
                    text = self.ToWordString();
                    text = text.Replace("one", "<sprite index=33>");
                    text = text.Replace("two", "<sprite index=34>");
                    text = text.Replace("three", "<sprite index=35>");
                    text = text.Replace("four", "<sprite index=36>");
                    text = text.Replace("five", "<sprite index=37>");
                    text = text.Replace("six", "<sprite index=38>");
                    text = text.Replace("seven", "<sprite index=39>");
                    text = text.Replace("eight", "<sprite index=40>");
                    text = text.Replace("nine", "<sprite index=41>");
                    text = text.Replace("zero", "<sprite index=42>");
                    text = text.Replace("rest", "<sprite index=43>");
                    break;
                case StackNames.PoisonousMushroomPoisoning:
                case StackNames.Odachi:
                case StackNames.RapidSlash:
                    text = self.ToWordString();
                    text = text.Replace("one", "<sprite index=44>");
                    text = text.Replace("two", "<sprite index=45>");
                    text = text.Replace("three", "<sprite index=46>");
                    text = text.Replace("four", "<sprite index=47>");
                    text = text.Replace("five", "<sprite index=48>");
                    text = text.Replace("six", "<sprite index=49>");
                    text = text.Replace("seven", "<sprite index=50>");
                    text = text.Replace("eight", "<sprite index=51>");
                    text = text.Replace("nine", "<sprite index=52>");
                    text = text.Replace("zero", "<sprite index=53>");
                    text = text.Replace("rest", "<sprite index=54>");
                    break;
                // Heat gets plain digits with no sprite tags and no group separator.
                case StackNames.Heat:
                    {
                        return self.ToString();
                    }
            }

            // A stack name not listed in the switch leaves text null, so callers receive null.
            return text;
        }

        /// <summary>
        /// Produces concatenated sprite names with no separator between them, for example 12
        /// becomes "ui_pixel_font_0ui_pixel_font_1". Names 0 to 10 follow the same digit order as
        /// the sprite indices.
        /// </summary>
        public static string ToPriceSpriteName(this int self)
        {
            return self.ToWordString()
                    .Replace("one", "ui_pixel_font_0")
                    .Replace("two", "ui_pixel_font_1")
                    .Replace("three", "ui_pixel_font_2")
                    .Replace("four", "ui_pixel_font_3")
                    .Replace("five", "ui_pixel_font_4")
                    .Replace("six", "ui_pixel_font_5")
                    .Replace("seven", "ui_pixel_font_6")
                    .Replace("eight", "ui_pixel_font_7")
                    .Replace("nine", "ui_pixel_font_8")
                    .Replace("zero", "ui_pixel_font_9")
                    .Replace("rest", "ui_pixel_font_10");
        }

        /// <summary>
        /// Same as above with names 11 to 21.
        /// </summary>
        public static string ToPriceSpriteNameRed(this int self)
        {
            return self.ToWordString()
                    .Replace("one", "ui_pixel_font_11")
                    .Replace("two", "ui_pixel_font_12")
                    .Replace("three", "ui_pixel_font_13")
                    .Replace("four", "ui_pixel_font_14")
                    .Replace("five", "ui_pixel_font_15")
                    .Replace("six", "ui_pixel_font_16")
                    .Replace("seven", "ui_pixel_font_17")
                    .Replace("eight", "ui_pixel_font_18")
                    .Replace("nine", "ui_pixel_font_19")
                    .Replace("zero", "ui_pixel_font_20")
                    .Replace("rest", "ui_pixel_font_21");
        }
    }
}
