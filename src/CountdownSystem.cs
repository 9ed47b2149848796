/*
 * Spawns a countdown display with the configured count under this object's transform, and despawns
 * it on stop.
 */
using ObmeRix.UI;
using UnityEngine;


namespace ObmeRix
{
    public class CountdownSystem : XBehaviour
    {
        public Character Owner;
        public int Countdown;

        UICountdown UI;


        public void StartCountdown()
        {
            // A null owner does not stop the countdown from starting.
            if (Owner != null && Owner.IsDied)
            {
                return;
            }

            UI = ResourceManager.SpawnCountdown(Countdown, transform);
        }

        public void StopCountdown()
        {
            if (UI != null)
            {
                UI.Despawn();
                UI = null;
            }
        }
    }
}
