/*
 * Enumerates animation states as a byte-backed enum with no explicit values, so WakeUp is 0 and
 * the rest count up to DownJump at 37.
 */
namespace ObmeRix
{
    public enum PlayingAnimationStates : byte
    {
        WakeUp,
        Spawn,
        BattleReady,

        Turn,
        Crouch,

        Damage,             // knock back
        Die,
        Suicide,
        Explosion,
        Knockback,

        AirAttack,          // 10
        Attack,
        SubWeapon,
        Charge,
        ChargeAttack,
        Skill,
        ChargeSkill,
        SkillCharge,
        Receive,

        ParryingStart,
        ParryingSuccess,
        ParryingFailure,    // 21
        DiveAttack,
        Reload,

        Barrier,

        Core,

        DashStart,
        Dash,
        DashEnd,       // 28
        Flash,     // 29

        Blink,      // 30

        ForceJumpStart,     // 31
        ForceJump,     // 32
        ForceJumpEnd,       // 33

        /// <summary>
        /// Equip through DownJump take 34 to 37. The trailing number comments above stay true only
        /// while no member is inserted or removed ahead of them.
        /// </summary>
        Equip,
        Defence,
        ActiveCore,
        DownJump,
    }
}
