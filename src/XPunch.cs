/*
 * An internal punch-motion parameter set: 2D direction, force, duration and an int vibrato count.
 */
using UnityEngine;

namespace ObmeRix
{
    internal struct XPunch
    {
        public Vector2 Direction;
        public float Force;
        public float Duration;
        public int Vibrato;
    }
}
