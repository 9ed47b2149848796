/*
 * Holds an array of PositionGroup components and selects one by index, at random, or as the first
 * or last. It returns null when the array is null or empty, or the index is past the end.
 * ShuffleAll and Shuffle(index) pass through to each group's own Shuffle, which acts only on
 * groups with UseShuffle set.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    public class PositionGroups : XBehaviour
    {
        public int GroupCount
        {
            get
            {
                if (Groups != null)
                {
                    return Groups.Length;
                }
                return 0;
            }
        }

        public PositionGroup[] Groups;

        public void ShuffleAll()
        {
            if ((Groups == null) || (Groups.Length == 0))
                return;

            for (int i = 0; i < Groups.Length; i++)
            {
                Groups[i].Shuffle();
            }
        }

        /// <summary>
        /// An index at or past the end is ignored.
        /// </summary>
        public void Shuffle(int index)
        {
            if (this.Groups != null &&
                this.Groups.Length > index)
            {
                this.Groups[index].Shuffle();
            }
        }

        public PositionGroup Pick()
        {
            if (this.Groups != null &&
                this.Groups.Length != 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any group from
                // first to last can be chosen.
                int index = UnityEngine.Random.Range(0, this.Groups.Length);
                return this.Groups[index];
            }
            return null;
        }

        public PositionGroup FindAt(int index)
        {
            if (this.Groups != null &&
                this.Groups.Length > index)
            {
                return this.Groups[index];
            }
            return null;
        }

        public PositionGroup GetFirst()
        {
            if (Groups != null &&
                Groups.Length != 0)
            {
                return Groups[0];
            }
            return null;
        }

        public PositionGroup GetLast()
        {
            if (this.Groups != null && 
                this.Groups.Length != 0)
            {
                return this.Groups[this.Groups.Length - 1];
            }
            return null;
        }
    }
}
