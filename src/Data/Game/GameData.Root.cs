namespace ObmeRix.Data.Game
{
	/// <summary>
	/// The saved game: one part per kind of progress. GameDataManager writes it to the save slot
	/// as JSON and reads it back.
	/// </summary>
	[System.Serializable]
	public class GameData
	{
		/// <summary>
		/// The save format of a new game. GameDataManager.Load upgrades older data (below 92 the
		/// input keys are reset, below 93 the character level is) and then sets this version.
		/// </summary>
		public const int CURRENT_VERSION = 93;

		public int version;

		public GameDataSetting setting;
		public GameDataInput input;
		public GameDataCharacter character;
		public GameDataAbility ability;
		public GameDataWeapon weapon;
		public GameDataCore core;
		public GameDataGear gear;
		public GameDataEnhance enhance;
		public GameDataTrait trait;
		public GameDataCurrency currency;
		public GameDataStage stage;
		public GameDataProgress progress;
		public GameDataTutorial tutorial;
		public GameDataAffinity affinity;
		public GameDataCooking cooking;
		public GameDataDrone drone;
		public GameDataDroneWeapon droneWeapon;
		public GameDataVital vital;
		public GameDataStatistics statistics;
		public GameDataResult result;

		/// <summary>
		/// Clears what belongs to the run in progress (the run's stage, currencies, cores, gears,
		/// weapon enhances, cooking buffs, vitals and counters) and keeps what the player has for
		/// good (character levels, weapons, traits, tutorials, affinities, drones, settings).
		/// </summary>
		public void RemoveIngameData()
		{
			stage.RemoveIngameData();
			progress.RemoveIngameData();
			character.RemoveIngameData();
			weapon.RemoveIngameData();
			currency.RemoveIngameData();
			vital.RemoveIngameData();
			statistics.RemoveIngameData();
			result.RemoveIngameData();

			core.Clear();

			gear.MyGears.Clear();
			gear.ActiveGear = 0;
			gear.ActiveGearCount = 0;
			gear.DjangoGearListInJazzBar = null;

			enhance.Clear();
			enhance.ClearHankEnhanceListInArmory();
			enhance.ClearHankEnhanceListInStage();

			cooking.Clear();
			cooking.UnregisterPickedCooking();
			cooking.UnregisterPurchasedCooking();
		}

		/// <summary>
		/// A new game: every part at its own default.
		/// </summary>
		public static GameData CreateDefault()
		{
			return new GameData
			{
				version = CURRENT_VERSION,

				setting = GameDataSetting.CreateDefault(),
				input = GameDataInput.CreateDefault(),
				character = GameDataCharacter.CreateDefault(),
				ability = GameDataAbility.CreateDefault(),
				weapon = GameDataWeapon.CreateDefault(),
				core = GameDataCore.CreateDefault(),
				gear = GameDataGear.CreateDefault(),
				enhance = GameDataEnhance.CreateDefault(),
				trait = GameDataTrait.CreateDefault(),
				currency = GameDataCurrency.CreateDefault(),
				stage = GameDataStage.CreateDefault(),
				progress = GameDataProgress.CreateDefault(),
				tutorial = GameDataTutorial.CreateDefault(),
				affinity = GameDataAffinity.CreateDefault(),
				cooking = GameDataCooking.CreateDefault(),
				drone = GameDataDrone.CreateDefault(),
				droneWeapon = GameDataDroneWeapon.CreateDefault(),
				vital = GameDataVital.CreateDefault(),
				statistics = GameDataStatistics.CreateDefault(),
				result = GameDataResult.CreateDefault(),
			};
		}
	}
}
