/*
 * Pairs a font type with a Unity Font and a TextMeshPro font asset.
 */
using System;
using UnityEngine;
using TMPro;

namespace ObmeRix {

    [Serializable]
    public struct FontAssetData {
        public FontTypes Type;
        public Font Font;
        public TMP_FontAsset FontAsset;
    }
}
