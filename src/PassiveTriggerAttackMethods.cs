/*
 * Names the attack kinds a passive can be tied to, as an int-backed enum whose values run from 0
 * to 18 with no gaps.
 */
namespace ObmeRix
{
    public enum PassiveTriggerAttackMethods
    {
        None = 0,

        AirAttack = 1,
        Attack = 2,
        PowerAttack = 3,
        Charge = 4,
        Skill = 5,
        SubWeapon = 6,
        Dash = 7,
        DashAttack = 8,

        CoreAttack = 9,
        CorePowerAttack = 10,
        CoreCharge = 11,
        CoreSkillAttack = 12,
        CoreSubWeapon = 13,
        CoreDash = 14,
        CoreDashAttack = 15,

        DroneAttack = 16,
        ParryingAttack = 17,

        All = 18,
    }
}
