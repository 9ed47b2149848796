/*
 * Holds one serializable damage-color buff entry: a core type, a weapon, a duration and an
 * interval.
 */
using System;

namespace ObmeRix
{
    //  데미지 색상 버프 정보
    [Serializable]
    public class BuffColor
    {
        public CoreTypes ColorCore;
        public WeaponNames ColorWeapon;
        public float Duration;
        public float Interval;

        /// <summary>
        /// Assigns each of the four fields to a new instance and carries no other state.
        /// </summary>
        public BuffColor Clone()
        {
            BuffColor clone = new BuffColor()
            {
                ColorCore = ColorCore,
                ColorWeapon = ColorWeapon,
                Duration = Duration,
                Interval = Interval
            };
            return clone;
        }
    }
}
