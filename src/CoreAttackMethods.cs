/*
 * Core attack methods, numbered implicitly from None at 0 through Throw at 10.
 */
namespace ObmeRix {

    public enum CoreAttackMethods {
        None = 0,
        Weapon,
        Attack,
        Skill,
        SubWeapon,
        Dash,
        Active,
        Barrier,
        Melee,
        Range,
        Throw,
    }
}
