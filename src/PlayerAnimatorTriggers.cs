/*
 * Lists the player animator trigger names. WakeUp is pinned to 1 and every later member counts up
 * by one from it, so inserting or reordering a member shifts every value after it.
 */
namespace ObmeRix
{
    public enum PlayerAnimatorTriggers
    {
        None = 0,

        WakeUp = 1,
        Spawn,

        Idle,
        Turn,
        Flash,
        Blink,

        Jump,
        AirJump,
        Dash,

        Reload,
        Attack,
        AirAttack,
        Charge,
        ChargeAttack,
        ResetCharge,
        Skill,
        SubWeapon,
        DiveAttack,
        Parrying,

        ReceiveWeapon,
        Equip,

        Defence,
        Damage,
        Die,

        Disable,

        Hack,
        Groggy,
        Search,
        Revive,
        OverdriveStart,
        Barrier
    }
}
