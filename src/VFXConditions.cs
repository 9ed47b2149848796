/*
 * Lists visual effect conditions. Whatever is zero and so is the default, alongside IsGround and
 * IsAir.
 */
namespace ObmeRix
{
    public enum VFXConditions
    {
        Whatever = 0,
        IsGround,
        IsAir,
    }
}
