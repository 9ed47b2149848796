using UnityEngine;
using UnityEngine.SceneManagement;

namespace ObmeRix
{
	/// <summary>
	/// The title scene's controller. HUDTitleScene asks it to go on to the game's main scene or to
	/// quit.
	/// </summary>
	public class GameTitleScene : XBehaviour
	{
		public const string SCENE_NAME = "GameTitle";

		/// <summary>
		/// The scene where the game is played (UCSettingOption checks for this name).
		/// </summary>
		private const string NEXT_SCENE_NAME = GameMainScene.SCENE_NAME;

		/// <summary>
		/// Loads the game's main scene after delay seconds.
		/// </summary>
		public void ChangeSceneWithDelay(float delay)
		{
			CoroutineNextTimer(delay, ChangeScene);
		}

		private void ChangeScene()
		{
			Log.Process("Changing scene: {0} -> {1}", SCENE_NAME, NEXT_SCENE_NAME);
			SceneManager.LoadScene(NEXT_SCENE_NAME);
		}

		public void GameQuit()
		{
			Log.Process("Quitting the game from {0}.", SCENE_NAME);
			Application.Quit();
		}
	}
}
