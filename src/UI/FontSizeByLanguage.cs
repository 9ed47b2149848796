/*
 * A serializable pair of a GameLanguages value and the font size used with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    [Serializable]
    public struct FontSizeByLanguage
    {
        public GameLanguages Language;
        public int FontSize;
    }
}
