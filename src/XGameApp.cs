using ObmeRix.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ObmeRix
{
	/// <summary>
	/// The app object. It lives for the whole run (it is kept across scene loads), loads on its
	/// start what the game reads at run time (assets, JSON data, the saved game) and then goes on
	/// to the first scene. A derived app hooks in before and after that start-up through
	/// OnApplicationStart and OnApplicationStarted.
	/// </summary>
	public abstract class XGameApp : MonoBehaviour
	{
		/// <summary>
		/// The scene loaded once the start-up is done.
		/// </summary>
		public const string FIRST_SCENE_NAME = SplashScene.SCENE_NAME;

		/// <summary>
		/// Fixed identifier of the app. The save file's symmetric key is derived from it, so
		/// changing it makes every existing save file unreadable with that key.
		/// </summary>
		public const string GameSymmetricIdentifier = "ObmeRix.GameApp.SymmetricIdentifier";

		/// <summary>
		/// The id of this device (Unity's SystemInfo.deviceUniqueIdentifier). The save file's public key is derived
		/// from it, so a save written with that key only reads back on the same device.
		/// </summary>
		public static string DeviceUniqueIdentifier
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		/// <summary>
		/// Name of the scene that is loaded now.
		/// </summary>
		public static string ActiveSceneName
		{
			get
			{
				return SceneManager.GetActiveScene().name;
			}
		}

		/// <summary>
		/// Called first on start, before anything is loaded.
		/// </summary>
		protected abstract void OnApplicationStart();

		/// <summary>
		/// Called once assets, data and the saved game are loaded, before the first scene is loaded.
		/// </summary>
		protected abstract void OnApplicationStarted();

		private void Awake()
		{
			// The app object outlives every scene change.
			DontDestroyOnLoad(this.gameObject);
		}

		/// <summary>
		/// The app object is the one that outlives the scenes, so it carries out the scene changes
		/// the game asks for (DialogPause, DialogSetting, DevelopCharacterGUI).
		/// </summary>
		private void OnEnable()
		{
			GlobalEvent.Register(GlobalEventType.COMMAND_GO_TO_TITLE_SCENE, OnGoToTitleScene);
			GlobalEvent.Register(GlobalEventType.COMMAND_RESTART_SCENE, OnRestartScene);
		}

		private void OnDisable()
		{
			GlobalEvent.Unregister(GlobalEventType.COMMAND_GO_TO_TITLE_SCENE, OnGoToTitleScene);
			GlobalEvent.Unregister(GlobalEventType.COMMAND_RESTART_SCENE, OnRestartScene);
		}

		private void OnGoToTitleScene()
		{
			Log.Process("Changing scene: {0} -> {1}", ActiveSceneName, GameTitleScene.SCENE_NAME);
			SceneManager.LoadScene(GameTitleScene.SCENE_NAME);
		}

		/// <summary>
		/// Loads the active scene again.
		/// </summary>
		private void OnRestartScene()
		{
			Log.Process("Restarting scene: {0}", ActiveSceneName);
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}

		private void Start()
		{
			Log.Process("Application starting. {0}", this.GetType().Name);
			OnApplicationStart();

			// The display options saved in PlayerPrefs (full screen, borderless, screen size).
			GameOption.Initialize();

			AssetManager.Load();
			Log.Process("Assets loaded.");

			JsonDataManager.Load();
			Log.Process("JSON data loaded.");

			// Needs the JSON data: a new default game data reads its constants.
			GameApp.LoadGameData();
			Log.Process("Game data ready. version: {0}", GameApp.data.version);

			OnApplicationStarted();
			Log.Process("Application started. Loading the first scene: {0}", FIRST_SCENE_NAME);

			SceneManager.LoadScene(FIRST_SCENE_NAME);
		}
	}
}
