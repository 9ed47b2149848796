/*
 * Outcomes a projectile can produce, numbered explicitly from 0 to 12 with no gaps.
 */
namespace ObmeRix
{
    public enum ProjectileResults
    {
        None = 0,

        Destroy = 1,
        DestroyWithAttack = 2,
        DestroyWithAnother = 3,
        DestroyWithReturn = 4,
        DestroyWithAllAttack = 5,

        StopMove = 6,           // 이동 중지

        Attack = 7,

        /// <summary>
        /// Each activate and deactivate pair sits on adjacent values: 8 and 9, then 11 and 12.
        /// </summary>
        ActivateDetector = 8,
        DeactivateDetector = 9,

        Immunity = 10,

        ActivateTrigger = 11,
        DeactivateTrigger = 12,
    }
}
