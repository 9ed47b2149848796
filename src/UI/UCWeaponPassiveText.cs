/*
 * Shows the current weapon's passive name with its level. It refreshes on start, on each enable
 * and whenever the language-change event fires. The listener registered in OnStart is removed in
 * OnRelease.
 */
using ObmeRix.Data;

namespace ObmeRix.UI
{
	public class UCWeaponPassiveText : UCBaseText
	{
		protected override void OnEnabled()
		{
			base.OnEnabled();

			Setup(GameApp.data.weapon.CurrentWeaponName);
		}

		protected override void OnStart()
		{
			base.OnStart();

			Setup(GameApp.data.weapon.CurrentWeaponName);
			GlobalEvent.Register(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnLanguageChanged);
		}

		protected override void OnRelease()
		{
			base.OnRelease();

			GlobalEvent.Unregister(GlobalEventType.OPTION_CHANGE_LANGUAGE, OnLanguageChanged);
		}

		private void OnLanguageChanged()
		{
			Setup(GameApp.data.weapon.CurrentWeaponName);
		}

		public void Setup(WeaponNames weaponName)
		{
			XWeapon weapon = GameApp.data.weapon.FindWeapon(weaponName);
			if (weapon != null)
			{
				string weaponPassiveName = StringGetter.GetWeaponPassiveName(weapon.CurrentWeaponPassive);
				int level = weapon.GetCurrentWeaponPassiveLevel();

				// A missing weapon or a level of 0 falls through to the localized Empty string.
				// Otherwise the level fills the LevelColorFormat string, which is appended after
				// the name with a space.
				if (level != 0)
				{
					string levelString = string.Format(JsonDataManager.FindStringClone("LevelColorFormat"), level);
					string nameAndLevleString = string.Format("{0} {1}", weaponPassiveName, levelString);
					SetText(nameAndLevleString);
					RefreshFont();
					return;
				}
			}

			var emptyString = JsonDataManager.FindStringClone("Empty");
			SetText(emptyString);
			RefreshFont();
		}
	}
}
