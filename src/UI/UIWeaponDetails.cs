/*
 * Pooled popup showing a weapon's detail text over a per-weapon background. Setup loads the
 * background from the format with the lowercased weapon name and sets the text. It then resizes
 * the text background to fit the new text. Despawn returns the object through ResourceManager, and
 * the pool hooks are empty.
 */
using Lean.Pool;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIWeaponDetails : XBehaviour, IPoolable
	{
		private const string BACKGROUND_TEXTURE_FORMAT = "ui_weapon_details_{0}";

		public UIFollowObject FollowObject;

		public UCBaseImage Background;

		public UCBaseText WeaponDetailsText;

		public UITextBackground TextBackground;

		public WeaponNames WeapoName;

		public void Setup(WeaponNames weaponName)
		{
			WeapoName = weaponName;
			Background.LoadAndSetSprite(BACKGROUND_TEXTURE_FORMAT, StringGetter.ToLowerString(weaponName));
			RefreshText();
			ResizeBackground();
		}

		public void OnSpawn()
		{
		}

		public void OnDespawn()
		{
		}

		public void Despawn()
		{
			ResourceManager.Despawn(base.gameObject);
		}

		private void RefreshText()
		{
			string text = StringGetter.GetWeaponDetails(WeapoName);
			WeaponDetailsText.SetText(text);
		}

		private void ResizeBackground()
		{
			if (TextBackground != null)
			{
				TextBackground.ResizeBackground();
			}
		}
	}
}
