/*
 * Adds no members; it uses the NPC base behaviour unchanged.
 */
namespace ObmeRix
{
    public class EO : NPC
    {
    }
}
