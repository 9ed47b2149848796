/*
 * Binds the Kill NPC to its NpcNames and CharacterNames entries.
 */
namespace ObmeRix
{
    // 킬
    public class Kill : NPCPlayer
    {
        public override NpcNames NpcName => NpcNames.Kill;
        public override CharacterNames CharacterName => CharacterNames.Kill;
    }
}
