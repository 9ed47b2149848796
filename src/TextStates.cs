/*
 * Lists text states. Enabled is zero, so it is the default for a new field.
 */
namespace ObmeRix
{
    public enum TextStates
    {
        Enabled = 0,
        Disabled,
        Locked,
        Selected,
    }
}
