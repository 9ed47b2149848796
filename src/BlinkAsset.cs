/*
 * ScriptableObject asset that holds one XBlinkInfo. It exposes that info's Name both as a
 * BlinkNames value and as an integer TID through Enum32ToInt.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "BlinkAsset", menuName = "ObmeRix/BlinkAsset", order = 1)]
    public class BlinkAsset : ScriptableObject
    {
        public XBlinkInfo Info;

        public int TID
        {
            get { return this.Info.Name.Enum32ToInt(); }
        }

        public BlinkNames BlinkName
        {
            get { return this.Info.Name; }
        }
    }
}
