/*
 * Map object that operates itself as soon as the player enters its sensor, and completes the
 * sub-weapon equip tutorial once.
 */
namespace ObmeRix
{
	public class SubWeaponPager : MapObject
	{
		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();
			Operate();
		}

		public override void Operate()
		{
			base.Operate();
			if (!GameApp.data.tutorial.IsComplete(TutorialNames.EquipEsperanzaSubWeapon))
			{
				GameApp.data.tutorial.Complete(TutorialNames.EquipEsperanzaSubWeapon);
			}
		}
	}
}
