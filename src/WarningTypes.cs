/*
 * Lists warning kinds such as cooldown, mana cost and lack of goods. Cooldown is zero and so is
 * the default.
 */
namespace ObmeRix
{
    public enum WarningTypes
    {
        Cooldown = 0,
        ManaCost,
        StageportLocked,
        LackOfGoods,
        NotAvailable,
    }
}
