/*
 * Sprite renderer that finds its parent MapObject and chooses a sorting layer at init.
 */
namespace ObmeRix
{
	public class MapObjectRenderer : XSpriteRenderer
	{
		protected MapObject owner;

		protected override void OnInit()
		{
			base.OnInit();
			owner = this.FindFirstParentCompnent<MapObject>();
			base.gameObject.layer = 14;
			// A nonzero CustomSortingLayer overrides the default MapObject layer.
			if (CustomSortingLayer != 0)
			{
				RefreshSortingLayer(CustomSortingLayer);
			}
			else
			{
				RefreshSortingLayer(GameSortingLayers.MapObject);
			}
		}
	}
}
