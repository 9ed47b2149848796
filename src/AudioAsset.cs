/*
 * Holds a list of audio entries and finds them by ClipName. Load maps each name to its list index,
 * and Find looks entries up through that map, so Load must run before Find; on an asset that was
 * never loaded, Find reaches a null dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ObmeRix
{
    /// <summary>
    /// AudioClip Asset File
    /// </summary>
    [CreateAssetMenu(fileName = "AudioAsset", menuName = "ObmeRix/AudioAsset", order = 1)]
    public class AudioAsset : ScriptableObject
    {
        public List<AudioAssetData> AudioDataList;

        /// <summary>
        /// Null until Load runs, and rebuilt from scratch on every Load call.
        /// </summary>
        private Dictionary<string, int> dictionary;

        public void Load()
        {
            this.dictionary = new Dictionary<string, int>();

            if (this.AudioDataList.Count > 0)
            {
                for (int i = 0; i < this.AudioDataList.Count; i++)
                {
                    // The first entry with a given ClipName keeps the name. Later duplicates are
                    // logged and left out, so Find can never return them.
                    if (this.dictionary.ContainsKey(this.AudioDataList[i].ClipName) == false)
                    {
                        this.dictionary.Add(this.AudioDataList[i].ClipName, i);
                    }
                    else
                    {
                        Log.Error("같은 이름의 AudioData가 있습니다. AudioClip을 추가할 수 없습니다. {0}",
                            this.AudioDataList[i].ClipName);
                    }
                }
            }
        }

        public AudioAssetData Find(string clipName)
        {
            if (this.dictionary.ContainsKey(clipName) == true)
            {
                int index = this.dictionary[clipName];
                // Guards against the list having shrunk since Load. A missing name and a stale
                // index both log an error and return null.
                if (index < this.AudioDataList.Count)
                {
                    return this.AudioDataList[index];
                }
            }

            Log.Error("Failed to find audio asset data. {0}", clipName);
            return null;
        }
    }
}
