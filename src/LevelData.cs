/*
 * Plain level counter. CheckMax is true once Level reaches or passes MaxLevel: 5 of 5 and 6 of 5
 * both count.
 */
using UnityEngine;

namespace ObmeRix
{
    public class LevelData
    {
        public int TID;
        public int Type;

        public int Level;
        public int MaxLevel;

        public bool CheckMax()
        {
            return this.Level >= this.MaxLevel;
        }
    }
}
