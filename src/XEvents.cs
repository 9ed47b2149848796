using System;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// XEvent
    /// </summary>
    [Serializable]
    public class XEvent : UnityEvent
    {
    }

    /// <summary>
    /// XProjectileEvent
    /// </summary>
    [Serializable]
    public class XProjectileEvent : UnityEvent<Projectile>
    {
    }
}
