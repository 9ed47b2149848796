/*
 * A generic base that converts its instances to and from JSON through Unity's JsonUtility,
 * including the protected DictionaryTexts field.
 */
namespace ObmeRix.Data.Game
{
    using System;
    using Newtonsoft.Json;
    using UnityEngine;

    [Serializable]
    public class XGameDataModel<T>
    {
        [SerializeField] protected string[] DictionaryTexts;

        public virtual string ToJson(bool prettyPrint = false)
        {
            return JsonUtility.ToJson(this, prettyPrint);
        }

        public virtual T FromJson(string jsonData)
        {
            // Null or empty input yields default(T) instead of being parsed.
            if (string.IsNullOrEmpty(jsonData))
                return default;

            return JsonUtility.FromJson<T>(jsonData);
        }
    }
}
