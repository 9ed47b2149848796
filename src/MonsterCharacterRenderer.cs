/*
 * Character renderer that draws on the Monster sorting layer.
 */
namespace ObmeRix
{
    public class MonsterCharacterRenderer : CharacterRenderer
    {
        protected override void OnInit()
        {
            base.OnInit();
            RefreshSortingLayer(GameSortingLayers.Monster);
        }
    }
}
