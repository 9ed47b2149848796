/*
 * Reference values numbered 1 to 3 (Damage, CurrentHealth and MaxHealth), with None as 0.
 */
namespace ObmeRix
{
    public enum ReferenceParameters
    {
        None = 0,

        Damage = 1,
        CurrentHealth = 2,
        MaxHealth = 3,
    }
}
