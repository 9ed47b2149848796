/*
 * ScriptableObject asset that pairs a CoreTypes value with a prefab, using the core type's
 * Enum32ToInt result as its TID.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "VFXCoreDamageAsset", menuName = "ObmeRix/VFXCoreDamageAsset", order = 1)]
    public class VFXCoreDamageAsset : ScriptableObject
    {
        public CoreTypes CoreType;
        public GameObject Prefab;

        public int TID
        {
            get { return this.CoreType.Enum32ToInt(); }
        }
    }
}
