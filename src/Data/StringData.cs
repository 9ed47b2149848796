/*
 * Holds one localized text row keyed by its string ID, with a column per supported language.
 * GetValue picks a column by a language name passed in, while GetString picks it from the game's
 * current language setting; both fall back to English for anything unmatched.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObmeRix.Data
{
    [Serializable]
    public class StringData : IData<string>
    {
        public string ID;
        public string Korean;
        public string English;
        public string ChineseSimplified;
        public string ChineseTraditional;
        public string Japanese;
        public string Russian;
        public string German;
        public int Arguments;

        public string GetKey()
        {
            return ID;
        }

        /// <summary>
        /// Matches exact, case-sensitive column names; any other string, null included, hits the
        /// default and returns English, so "korean" returns English.
        /// </summary>
        public string GetValue(string language)
        {
            switch (language)
            {
                case "Korean":
                    return Korean;

                case "English":
                    return English;

                case "ChineseSimplified":
                    return ChineseSimplified;

                case "ChineseTraditional":
                    return ChineseTraditional;

                case "Japanese":
                    return Japanese;

                case "Russian":
                    return Russian;

                case "German":
                    return German;

                default:
                    return English;
            }
        }

        /// <summary>
        /// No parsing is needed; ID is used as the key exactly as loaded.
        /// </summary>
        public void ParseData()
        {
        }

        public string GetString()
        {
            // When GameApp.data is not set there is no language setting to read, so English is
            // returned rather than dereferencing null.
            if (GameApp.data == null)
            {
                return English;
            }

            GameLanguages language = GameApp.data.setting.GetLanguage();
            switch (language)
            {
                case GameLanguages.Korean:
                    return Korean;

                case GameLanguages.English:
                    return English;

                case GameLanguages.ChineseSimplified:
                    return ChineseSimplified;

                case GameLanguages.ChineseTraditional:
                    return ChineseTraditional;

                case GameLanguages.Japanese:
                    return Japanese;

                case GameLanguages.Russian:
                    return Russian;

                case GameLanguages.German:
                    return German;

                // Any GameLanguages value without its own case returns English.
                default:
                    return English;
            }
        }

        /// <summary>
        /// Strings are immutable, so sharing them leaves the clone independent of the source.
        /// </summary>
        public StringData Clone()
        {
            var clone = new StringData
            {
                ID = ID,
                Korean = Korean,
                English = English,
                ChineseSimplified = ChineseSimplified,
                ChineseTraditional = ChineseTraditional,
                Japanese = Japanese,
                Russian = Russian,
                German = German,
                Arguments = Arguments
            };

            return clone;
        }
    }
}
