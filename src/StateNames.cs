/*
 * Lists named states in groups, including the elemental damage states Electric, Ignition,
 * Corrosion and Frozen.
 */
namespace ObmeRix
{
    public enum StateNames
    {
        /// <summary>
        /// None is zero, so an unassigned StateNames field or default(StateNames) reads as None.
        /// </summary>
        None = 0,
        Unstoppable,

        CrowdControlImmunity,
        SlowImmune,
        Removal,

        Invulnerability,
        Undying,
        Stasis,
        Revival,
        Resurrect,
        Execution,
        GrievousWounds,
        Mutilated,

        // 속성 피해 상태
        Electric,
        Ignition,
        Corrosion,
        Frozen,

        Parrying,
        Dodge,
        Evasion,
        Zealous,
    }
}
