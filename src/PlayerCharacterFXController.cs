/*
 * Picks the player's skill effect by weapon. For the chainsaw, it uses the first enhancement owned
 * in the order ChainRake, TopBlade, Riptide, falling back to ChainsawSkill. Weapons not listed
 * spawn nothing. Each choice goes through SpawnWeaponCoreFX, so only a PlayerCharacter owner gets
 * an effect.
 */
namespace ObmeRix
{
	public class PlayerCharacterFXController : CharacterFXController
	{
		public override void SpawnSkillFX(WeaponNames weaponName)
		{
			switch (weaponName)
			{
				case WeaponNames.Chainsaw:
					SpawnChainsawSkillFX();
					break;

				case WeaponNames.Gun:
					SpawnWeaponCoreFX(CharacterFXTypes.GunSKillFire);
					break;

				case WeaponNames.Blade:
					SpawnWeaponCoreFX(CharacterFXTypes.BladeSkill);
					break;
			}
		}

		private void SpawnChainsawSkillFX()
		{
			if (GameApp.data.enhance.Contains(EnhanceNames.ChainRake))
			{
				SpawnWeaponCoreFX(CharacterFXTypes.ChainRake);
			}
			else if (GameApp.data.enhance.Contains(EnhanceNames.TopBlade))
			{
				SpawnWeaponCoreFX(CharacterFXTypes.TopBlade);
			}
			else if (GameApp.data.enhance.Contains(EnhanceNames.Riptide))
			{
				SpawnWeaponCoreFX(CharacterFXTypes.Riptide);
			}
			else
			{
				SpawnWeaponCoreFX(CharacterFXTypes.ChainsawSkill);
			}
		}
	}
}
