/*
 * Picks the player attack icon sprite for a HUD slot by building a list of lowercase name parts
 * from the current weapon, character and equipped cores, then filling a sprite name pattern that
 * has as many placeholders as there are parts. A core equipped for the slot's attack method
 * overrides the default part. Without one, the weapon and core slots fall back to a fixed word,
 * and the dash and sub-weapon slots fall back to a name derived from the weapon or character.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
	public static class HUDPlayerSpriteLoader
	{
		public static Sprite Load(HUDPlayerAttack.Types Type)
		{
			return LoadSprite(GetSpriteValues(Type));
		}

		/// <summary>
		/// Example: a Weapon slot with no weapon core yields the weapon name followed by "weapon";
		/// a Skill slot yields two parts without a core and three with one. A type not listed in
		/// the switch yields an empty array.
		/// </summary>
		private static string[] GetSpriteValues(HUDPlayerAttack.Types Type)
		{
			List<string> valueList = new List<string>();
			switch (Type)
			{
				case HUDPlayerAttack.Types.Weapon:
					valueList.Add(GameApp.data.weapon.CurrentWeaponName.ToLowerString());
					valueList.Add(GetWeaponIconValue());
					break;
				case HUDPlayerAttack.Types.Skill:
					valueList.Add(GameApp.data.weapon.CurrentWeaponName.ToLowerString());
					valueList.Add("skill");
					string skillIconValue = GetSkillIconValue();
					if (!string.IsNullOrEmpty(skillIconValue))
					{
						valueList.Add(skillIconValue);
					}
					break;
				case HUDPlayerAttack.Types.Dash:
					valueList.Add(GetDashIconValue());
					break;
				case HUDPlayerAttack.Types.SubWeapon:
					valueList.Add(GetSubWeaponIconValue());
					break;
				case HUDPlayerAttack.Types.Core:
					valueList.Add(GetCoreIconValue());
					break;
			}

			return valueList.ToArray();
		}

		private static string GetWeaponIconValue()
		{
			XCore core = GameApp.data.core.Find(CoreAttackMethods.Weapon);
			if (core != null)
			{
				return core.Name.ToLowerString();
			}

			return "weapon";
		}

		private static string GetSkillIconValue()
		{
			XCore core = GameApp.data.core.Find(CoreAttackMethods.Weapon);
			if (core != null)
			{
				return core.Name.ToLowerString();
			}

			return "";
		}

		private static string GetDashIconValue()
		{
			XCore core = GameApp.data.core.Find(CoreAttackMethods.Dash);
			if (core != null)
			{
				return core.Name.ToString().ToLower();
			}

			// The Blade weapon gets its own icon; every other weapon uses an icon named after the
			// current character.
			if (GameApp.data.weapon.CurrentWeaponName == WeaponNames.Blade)
			{
				return $"blade_dash";
			}
			return $"{GameApp.data.character.CurrentCharacterName.ToLowerString()}_dash";
		}

		private static string GetSubWeaponIconValue()
		{
			XCore core = GameApp.data.core.Find(CoreAttackMethods.SubWeapon);
			if (core != null)
			{
				return core.Name.ToLowerString();
			}

			if (GameApp.data.weapon.CurrentWeaponName == WeaponNames.Blade)
			{
				return $"blade_subweapon";
			}
			return $"{GameApp.data.character.CurrentCharacterName.ToLowerString()}_subweapon";
		}

		private static string GetCoreIconValue()
		{
			XCore core = GameApp.data.core.Find(CoreAttackMethods.Active);
			if (core != null)
			{
				return core.Name.ToLowerString();
			}

			return "core";
		}

		/// <summary>
		/// The part count selects the pattern, so the two Weapon parts fill
		/// "playerattack_icon_{0}_{1}"; zero parts or more than three return null.
		/// </summary>
		private static Sprite LoadSprite(string[] values)
		{
			switch (values.Length)
			{
				case 1: return SpriteEx.LoadSprite("playerattack_icon_{0}", values);
				case 2: return SpriteEx.LoadSprite("playerattack_icon_{0}_{1}", values);
				case 3: return SpriteEx.LoadSprite("playerattack_icon_{0}_{1}_{2}", values);
			}

			return null;
		}
	}
}
