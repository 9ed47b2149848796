/*
 * Slow-down causes grouped by value band: player events take 100 to 104 and boss death takes 200.
 */
namespace ObmeRix
{
    public enum SlowDownTypes
    {
        None = 0,

        PlayerPowerAttack = 100,
        PlayerDamage = 101,
        PlayerDie = 102,
        PlayerParrying = 103,
        PlayerOverdrive = 104,

        BossDie = 200,
    }
}
