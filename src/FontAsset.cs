/*
 * ScriptableObject asset that holds the four font settings for one GameLanguages value, plus an
 * AdditionalFontSize number. The language, converted through Enum32ToInt, serves as the TID.
 */
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    /// <summary>
    /// 폰트 에셋
    /// </summary>
    [CreateAssetMenu(fileName = "FontAsset", menuName = "ObmeRix/FontAsset", order = 1)]
    public class FontAsset : ScriptableObject
    {
        public GameLanguages Language;

        public FontAssetData Title;
        public FontAssetData Content;
        public FontAssetData Ingame;
        public FontAssetData Number;

        public int AdditionalFontSize;

        public int TID
        {
            get { return this.Language.Enum32ToInt(); }
        }

        /// <summary>
        /// Maps each of the four FontTypes cases to its field. Any other value gets a new
        /// FontAssetData built with its parameterless constructor rather than one of the stored
        /// settings.
        /// </summary>
        public FontAssetData GetFontAssetData(FontTypes fontType)
        {
            switch (fontType)
            {
                case FontTypes.Title:
                    return this.Title;

                case FontTypes.Content:
                    return this.Content;

                case FontTypes.InGame:
                    return this.Ingame;

                case FontTypes.Number:
                    return this.Number;

                default:
                    return new FontAssetData();
            }
        }
    }
}
