/*
 * ScriptableObject asset that pairs one CoreTypes value with an XMaterialColor. It exposes the
 * core as an integer TID through Enum32ToInt.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// 코어 종류별 에미션 색상을 설정합니다.
    /// </summary>
    [CreateAssetMenu(fileName = "CoreEmissionColorAsset", menuName = "ObmeRix/CoreEmissionColorAsset", order = 1)]
    public class CoreEmissionColorAsset : ScriptableObject
    {
        public CoreTypes Core;
        public XMaterialColor MaterialColor;

        public int TID
        {
            get { return this.Core.Enum32ToInt(); }
        }
    }
}
