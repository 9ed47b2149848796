/*
 * Character renderer that draws on the PlayerBehind sorting layer.
 */
namespace ObmeRix
{
    public class SummonCharacterRenderer : CharacterRenderer
    {
        protected override void OnInit()
        {
            base.OnInit();
            RefreshSortingLayer(GameSortingLayers.PlayerBehind);
        }
    }
}
