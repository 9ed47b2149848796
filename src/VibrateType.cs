/*
 * Defines the vibration event kinds and XVibrate, a serializable record pairing a kind with
 * strength, duration, priority and an on flag.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    public enum VibrateTypes
    {
        PlayerDamage = 0,
        PlayerDie,
        PlayerAttack,
        PlayerPowerAttack,
        PlayerParrying,
        PlayerDiveAttack,
    }

    /// <summary>
    /// Being serializable lets Unity save XVibrate entries. Every field defaults to zero or false.
    /// </summary>
    [Serializable]
    public struct XVibrate
    {
        public VibrateTypes Type;
        public float Vibration;
        public float Duration;
        public int Priority;
        public bool IsVibrate;
    }
}
