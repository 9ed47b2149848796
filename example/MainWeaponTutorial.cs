// The host's part for the main weapon's step of the Tutorial_PrisonWeapon stage: what its prefab holds for it, built
// in code from the game's own components and put into the stage built by Stages.cs.
//
// Built: the step EquipEsperanzaMainWeapon: on start, a TutorialWeapon gives the player the Gun and equips it (only while
// the new save's Blade is in hand), and a TutorialController completes the step a moment later, with a coin reward.
using UnityEngine;

namespace ObmeRix.Example
{
	public static class MainWeaponTutorial
	{
		/// <summary>
		/// Puts the main weapon's step into the Tutorial_PrisonWeapon stage (built inactive) and gives the stage back.
		/// </summary>
		public static GameObject BuildMainWeapon(GameObject root)
		{
			GameObject step = new GameObject(TutorialNames.EquipEsperanzaMainWeapon.ToString());
			step.transform.SetParent(root.transform, false);

			TutorialWeapon weapon = step.AddComponent<TutorialWeapon>();
			weapon.ConditionWeapon = WeaponNames.Blade;
			weapon.Weapon = WeaponNames.Gun;
			weapon.AutoAddWeapon = true;
			weapon.AutoSetWeapon = true;

			TutorialController controller = step.AddComponent<TutorialController>();
			controller.TutorialName = TutorialNames.EquipEsperanzaMainWeapon;
			controller.TutorialNameString = controller.TutorialName.ToString();
			controller.UseAutoCompleteOnStart = true;
			controller.DelayTimeOnStart = 1f;
			controller.RewardCurrencyOnComplete = CurrencyNames.Coin;
			controller.CurrencyAmount = 10;
			return root;
		}
	}
}
