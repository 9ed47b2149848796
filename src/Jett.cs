/*
 * Binds the Jett NPC to its NpcNames and CharacterNames entries.
 */
namespace ObmeRix
{
    // 제트
    public class Jett : NPCPlayer
    {
        public override NpcNames NpcName => NpcNames.Jett;
        public override CharacterNames CharacterName => CharacterNames.Jett;
    }
}
