/*
 * Binds the Jenny NPC to its NpcNames and CharacterNames entries.
 */
namespace ObmeRix
{
    // 제니
    public class Jenny : NPCPlayer
    {
        public override NpcNames NpcName => NpcNames.Jenny;
        public override CharacterNames CharacterName => CharacterNames.Jenny;
    }
}
