using UnityEngine.SceneManagement;

namespace ObmeRix
{
	/// <summary>
	/// The splash scene's controller. HUDSplashScene plays the logos and then asks it to go on to
	/// the title scene.
	/// </summary>
	public class SplashScene : XBehaviour
	{
		public const string SCENE_NAME = "Splash";

		private const string NEXT_SCENE_NAME = GameTitleScene.SCENE_NAME;

		/// <summary>
		/// Loads the title scene after delay seconds.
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
	}
}
