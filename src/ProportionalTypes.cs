/*
 * Names the quantity something is proportional to, with explicit values 1 to 10. Attacker health
 * uses 2 and 3, while target health uses 9 and 10.
 */
namespace ObmeRix
{
    public enum ProportionalTypes
    {
        None = 0,

        Damage = 1,
        MaxHealthOfAttacker = 2,
        CurrentHealthOfAttacker = 3,
        MaxMana = 4,
        CurrentMana = 5,
        Hitmark = 6,
        NormalAttack = 7,
        SkillAttack = 8,
        MaxHealthOfTarget = 9,
        CurrentHealthOfTarget = 10,
    }
}
