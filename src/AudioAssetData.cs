/*
 * Serializable entry that pairs an AudioClip with the name AudioAsset uses to look it up.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public class AudioAssetData
    {
        public AudioClip Clip;
        public string ClipName;
        public float Volume;
        public int MaxCount;
    }
}
