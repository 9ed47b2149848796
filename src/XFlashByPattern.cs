/*
 * Holds one flash step's delay and cooldown, both used as seconds, with the cooldown defaulting to
 * 3.
 */
using System;

namespace ObmeRix
{
  [Serializable]
  public class XFlashByPattern
  {
    public float DelayTime;
    public float CooldownTime = 3f;
  }
}
