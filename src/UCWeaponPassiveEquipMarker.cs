/*
 * Shows or hides a background image for one weapon passive. The image is hidden only when the
 * weapon's data contains that passive and a different passive is the current one; in every other
 * case it is shown.
 */
using UnityEngine;

namespace ObmeRix
{
	public class UCWeaponPassiveEquipMarker : XBehaviour
	{
		public UnityEngine.UI.Image Background;


		public void Refresh(WeaponNames weaponName, WeaponPassiveNames weaponPassiveName)
		{
			if (GameApp.data.weapon.ContainsWeaponPassive(weaponName, weaponPassiveName))
			{
				var curr = GameApp.data.weapon.CurrentWeaponPassiveName;
				if (curr == weaponPassiveName)
				{
					Background.gameObject.SetActive(true);
				}
				else
				{
					Background.gameObject.SetActive(false);
				}
			}
			else
			{
				Background.gameObject.SetActive(true);
			}
		}
	}
}
