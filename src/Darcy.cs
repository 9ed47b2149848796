/*
 * Binds the Darcy NPC to its NpcNames and CharacterNames entries.
 */
namespace ObmeRix
{
    // 다시
    public class Darcy : NPCPlayer
    {
        public override NpcNames NpcName => NpcNames.Darcy;
        public override CharacterNames CharacterName => CharacterNames.Darcy;
    }
}
