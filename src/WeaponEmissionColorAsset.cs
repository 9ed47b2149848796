/*
 * ScriptableObject asset that pairs one WeaponNames value with an XMaterialColor, exposing the
 * weapon as an integer TID through Enum32ToInt.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 무기별 에미션 색상을 설정합니다.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponEmissionColorAsset", menuName = "ObmeRix/WeaponEmissionColorAsset", order = 1)]
    public class WeaponEmissionColorAsset : ScriptableObject
    {
        public WeaponNames Weapon;
        public XMaterialColor MaterialColor;

        public int TID
        {
            get { return this.Weapon.Enum32ToInt(); }
        }
    }
}
