/*
 * Serializable record pairing a gear TID with its level.
 */
namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class XGear
    {
        public int TID;
        public int Level;
    }
}
