// The host's part for the armory stage (StageType OutgameWeapon, reached from HankRoom through its port): in Unity an
// editor prefab named by src/Resources/Assets/Stage/Armory.json. Here it is put together in code, as MapObjects builds
// the other stages, from the game's own components set up as their inspector fields would be.
//
// Armory, from left to right: the player's spawner; the armory lockers of the character Kill (Blade, Chainsaw, and the
// Gun that is bought with chips before it can be equipped), each swapping the player for one holding its weapon
// through the stage's spawner; Hank, who talks when first met (EnterArmory) and offers the first enhance of the weapon
// for chips; the doctor, who opens the difficulty dialog; and the armory port, which leads on to the first in-game
// stage.
// SetupPlayer() (from MapObjects.SetupCharacter) gives the player the CookingSystem that holds UncleMax's cooking buffs.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static GameObject CreateArmory()
		{
			GameObject root = CreateStage(StageNames.Armory, -8f);
			PlayerCharacterSpawner spawner = root.GetComponent<StageSystem>().PlayerCharacterSpawner;

			CreateArmoryLocker(root, spawner, WeaponNames.Blade, -6f);
			CreateArmoryLocker(root, spawner, WeaponNames.Chainsaw, -4f);
			ArmoryLocker gun = CreateArmoryLocker(root, spawner, WeaponNames.Gun, -2f);
			gun.Currency = CurrencyNames.Chip;
			gun.Price = 30;

			HankInArmory hank = CreateNPC<HankInArmory>(root, "Hank", 1f);
			hank.Name = NpcNames.Hank;
			hank.UseTalk = true;
			// His offer is paid in chips, as the enhances are bought.
			hank.EnhanceCurrency = CurrencyNames.Chip;

			DoctorInArmory doctor = CreateNPC<DoctorInArmory>(root, "Doctor", 3f);
			doctor.Name = NpcNames.Doctor;

			// The port's operate clip is chosen by the character.
			ArmoryPort port = CreateMapObject<ArmoryPort>(root, "ArmoryPort", 5f);
			port.GetComponentInChildren<Animator>(true).AddParameter("Character", AnimatorControllerParameterType.Float);
			return root;
		}

		/// <summary>
		/// The player's cooking: the buffs of the dishes bought, kept in the save and given again on each spawn.
		/// </summary>
		private static void SetupPlayer(PlayerCharacter player)
		{
			player.cookingSystem = player.gameObject.AddComponent<CookingSystem>();
			player.cookingSystem.Owner = player;
		}

		/// <summary>
		/// A locker of Kill's: its clips are chosen by the weapon and the character.
		/// </summary>
		private static ArmoryLocker CreateArmoryLocker(GameObject parent, PlayerCharacterSpawner spawner, WeaponNames weapon,
			float x)
		{
			ArmoryLocker locker = CreateMapObject<ArmoryLocker>(parent, "ArmoryLocker" + weapon, x);
			locker.Character = CharacterNames.Kill;
			locker.LockedWeapon = weapon;
			locker.LockedWeaponString = weapon.ToString();
			locker.PlayerCharacterSpawner = spawner;
			locker.DetailsPoint = locker.transform;
			Animator animator = locker.GetComponentInChildren<Animator>(true);
			animator.AddParameter("Weapon", AnimatorControllerParameterType.Float);
			animator.AddParameter("Character", AnimatorControllerParameterType.Float);
			return locker;
		}
	}
}
