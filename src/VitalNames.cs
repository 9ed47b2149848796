/*
 * Names the vital resources Health, Barrier and Mana, with None as the zero default.
 */
namespace ObmeRix
{
    public enum VitalNames
    {
        None = 0,
        Health,
        Barrier,
        Mana,
    }
}
