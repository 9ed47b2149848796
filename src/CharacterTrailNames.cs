/*
 * Trail kinds grouped by numeric block: small values for rage and speed effects, the 100s for
 * basic movement and attacks, then one thousand-block per element (Electric, Ignition, Frozen).
 */
namespace ObmeRix {

    public enum CharacterTrailNames {
        None = 0,

        KillRage = 1,
        MoveSpeedUp = 2,

        Character = 100,
        Skill = 101,

        Dash = 102,
        DashAttack = 103,

        Dive = 104,
        DiveAttack = 105,
        ForceJump = 106,

        /// <summary>
        /// Each element block repeats the same offsets: +0 base, +1 skill, +2 dash, +3 dash attack,
        /// with Ignition alone adding FlareBlitz at +4.
        /// </summary>
        Electric = 1000,
        ElectricSkill = 1001,

        ElectricDash = 1002,
        ElectricDashAttack = 1003,

        Ignition = 2000,
        IgnitionSkill = 2001,

        IgnitionDash = 2002,
        IgnitionDashAttack = 2003,

        FlareBlitz = 2004,

        Frozen = 3000,
        FrozenSkill = 3001,

        FrozenDash = 3002,
        FrozenDashAttack = 3003,
    }
}
