/*
 * Map object that grants and equips WeaponName when operated, removes the main-weapon-deprivation
 * buff and forces the equip animation. It counts as operated only once the operate animation state
 * exits.
 */
namespace ObmeRix
{
	public class WeaponLocker : MapObject
	{
		public WeaponNames WeaponName;

		public override void Lock()
		{
			base.Lock();
			// Locking also locks the sensor.
			if (m_sensor != null)
			{
				m_sensor.Lock();
			}
		}

		public override void Operate()
		{
			base.Operate();
			GameApp.data.weapon.AddWeapon(WeaponName);
			GameApp.data.weapon.SetWeapon(WeaponName);
			if (CharacterManager.playerCharacter.buffSystem.ContainsKey(BuffNames.MainWeaponDeprivation))
			{
				CharacterManager.playerCharacter.buffSystem.Remove(BuffNames.MainWeaponDeprivation);
			}
			CharacterManager.playerCharacter.characterAnimator.AnimationForceEquip();
		}

		public override void OnAnimatorOperateStateExit()
		{
			base.OnAnimatorOperateStateExit();
			Operated();
		}

		public override void Operated()
		{
			base.Operated();
		}
	}
}
