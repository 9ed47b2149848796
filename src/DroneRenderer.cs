/*
 * Starts a drone's renderer on the PlayerBehind sorting layer after base initialization.
 */
namespace ObmeRix
{
  public class DroneRenderer : CharacterRenderer
  {
    protected override void OnInit()
    {
      base.OnInit();
      RefreshSortingLayer(GameSortingLayers.PlayerBehind);
    }
  }
}
