/*
 * Holds a list of prefabs and resolves them by GameObject name. Load builds a name-to-index
 * dictionary from the Prefabs array, and Contains and Find both read from it. Until Load has run
 * with at least one prefab, neither of them finds anything. Find logs the reason for each failed
 * lookup, while Contains just returns false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Prefab Setting Asset File
    /// </summary>
    [CreateAssetMenu(fileName = "PrefabAsset", menuName = "ObmeRix/PrefabAsset", order = 1)]
    public class PrefabAsset : ScriptableObject
    {
        // Attributes
        public GameObject[] Prefabs;

        /// <summary>
        /// Null until a Load call gets past its empty-array check. A later Load with an empty or
        /// null Prefabs array returns early and keeps whatever dictionary an earlier Load built.
        /// </summary>
        private Dictionary<string, int> dictionary;

        public void Load()
        {
            if (this.Prefabs == null || this.Prefabs.Length == 0)
            {
                Log.Error("프리펩을 불러올 수 없습니다. 등록된 프리펩이 없습니다.");
                return;
            }

            this.dictionary = new Dictionary<string, int>();

            // Null slots and repeated names are logged and skipped, so the first prefab with a
            // given name wins. Stored indices still match positions in Prefabs.
            for (int i = 0; i < this.Prefabs.Length; ++i)
            {
                if (this.Prefabs[i] != null)
                {
                    if (this.dictionary.ContainsKey(this.Prefabs[i].name) == false)
                    {
                        this.dictionary.Add(this.Prefabs[i].name, i);
                    }
                    else
                    {
                        Log.Error("프리펩을 불러올 수 없습니다. 같은 이름의 프리펩이 등록되어있습니다. {0}", this.Prefabs[i].name);
                    }
                }
                else
                {
                    Log.Error("프리펩을 불러올 수 없습니다. 등록된 프리펩이 NULL 입니다. index: {0}", i);
                }
            }
        }

        public bool Contains(string prefabName)
        {
            if (this.dictionary == null || this.dictionary.Count == 0)
            {
                return false;
            }

            if (this.dictionary.ContainsKey(prefabName) == false)
            {
                return false;
            }

            int index = this.dictionary[prefabName];
            // The index was recorded when Load ran. If Prefabs has shrunk since then, the stale
            // entry is reported as absent.
            if (this.Prefabs.Length <= index)
            {
                return false;
            }

            // Unity's overloaded null check also makes this false for a slot whose object has been
            // destroyed since Load.
            return this.Prefabs[index] != null;
        }

        /// <summary>
        /// Returns the stored prefab reference itself, not an instance. Each failure path logs a
        /// specific reason, with the name tinted through ToColorString, and returns null.
        /// </summary>
        public GameObject Find(string prefabName)
        {
            if (this.dictionary == null || this.dictionary.Count == 0)
            {
                Log.Error("프리펩을 찾을 수 없습니다. Dictionary가 설정되어있지 않습니다.");
                return null;
            }

            if (this.dictionary.ContainsKey(prefabName) == true)
            {
                int index = this.dictionary[prefabName];
                if (this.Prefabs.Length > index)
                {
                    if (this.Prefabs[index] != null)
                    {
                        return this.Prefabs[index];
                    }
                    else
                    {
                        Log.Error("프리펩을 찾을 수 없습니다. 등록된 프리펩이 NULL 입니다. {0}, index: {1}",
                            prefabName.ToColorString(Color.white), index);
                    }
                }
                else
                {
                    Log.Error("프리펩을 찾을 수 없습니다. 등록된 프리펩 범위를 초과했습니다. {0}, index: {1}",
                        prefabName.ToColorString(Color.white), index);
                }
            }
            else
            {
                Log.Error("프리펩을 찾을 수 없습니다. 등록되지 않은 프리펩입니다. {0}",
                    prefabName.ToColorString(Color.white));
            }

            return null;
        }
    }
}
