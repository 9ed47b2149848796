/*
 * Enumerates target selection modes. None is zero and is therefore the default value.
 */
namespace ObmeRix
{
    public enum TargetSelections
    {
        None = 0,
        SingleTarget,
        MultipleTarget,
        PriorityMultipleTarget
    }
}
