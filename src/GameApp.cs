using ObmeRix.Data.Game;

namespace ObmeRix
{
	/// <summary>
	/// What the whole game reads from the running app: the loaded game data, its save, and the
	/// stage port of the current stage.
	/// </summary>
	public static class GameApp
	{
		/// <summary>
		/// The slot loaded on start. GameDataManager.Save writes this slot (and mirrors it into the
		/// next one as a backup).
		/// </summary>
		private const int GAME_DATA_INDEX = 0;

		private static GameDataManager gameDataManager;

		/// <summary>
		/// The stage port that registered itself last (StagePort.OnInit), or null.
		/// </summary>
		public static StagePort port;

		/// <summary>
		/// The loaded game data, or null before the app has loaded it.
		/// </summary>
		public static GameData data
		{
			get
			{
				if (gameDataManager == null)
				{
					return null;
				}

				return gameDataManager.Data;
			}
		}

		/// <summary>
		/// Loads the saved game. When there is none (or it cannot be read), the manager keeps its
		/// new default data, saved with the game's first save: until then the slot shows empty.
		/// </summary>
		public static void LoadGameData()
		{
			gameDataManager = new GameDataManager();

			if (!gameDataManager.Load(GAME_DATA_INDEX))
			{
				Log.Process("No saved game could be loaded. A new game data is created. {0}", GAME_DATA_INDEX);
			}
		}

		/// <summary>
		/// Saves the game data. Does nothing before the data is loaded.
		/// </summary>
		public static void SaveGameData()
		{
			if (gameDataManager != null)
			{
				gameDataManager.Save();
			}
		}
	}
}
