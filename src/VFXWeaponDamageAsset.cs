/*
 * ScriptableObject asset that pairs a WeaponNames value with a prefab, using the weapon's
 * Enum32ToInt result as its TID.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "VFXWeaponDamageAsset", menuName = "ObmeRix/VFXWeaponDamageAsset", order = 1)]
    public class VFXWeaponDamageAsset : ScriptableObject
    {
        public WeaponNames WeaponName;
        public GameObject Prefab;

        public int TID
        {
            get { return this.WeaponName.Enum32ToInt(); }
        }
    }
}
