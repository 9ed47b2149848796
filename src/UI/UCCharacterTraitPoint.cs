/*
 * Shows the player's trait point count as text.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterTraitPoint : XBehaviour
	{
		public UCBaseText PassivePoint;

		public void Refresh()
		{
			PassivePoint.SetText(GameApp.data.trait.Point.ToString());
		}
	}
}
