/*
 * Lists 21 log info types numbered in order from 0 to 20 on an explicit int base. GameData is 0,
 * so it is also the default value of the enum.
 */
namespace ObmeRix
{
    /// <summary>
    /// 로그 정보의 타입
    /// </summary>
    public enum LogInfoTypes : int
    {
        GameData    = 0,
        Damage      = 1,
        Stat        = 2,
        Trait       = 3,
        Core        = 4,
        Gear        = 5,
        Buff        = 6,
        Passive     = 7,
        Stack       = 8,
        Cooldown    = 9,
        Attack      = 10,
        Animator    = 11,
        Weapon      = 12,
        Projectile  = 13,
        Physics     = 14,
        Stage       = 15,
        NPC         = 16,
        Character   = 17,
        Vital       = 18,
        Ammo        = 19,
        String      = 20,
    }
}
