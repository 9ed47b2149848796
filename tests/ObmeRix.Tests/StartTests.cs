// Tests of the game's start: DefaultGameApp.Create() on the Unity stand-in loads the game's data and
// a saved game (a new default one, not written until the game saves, when there is none).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ObmeRix.Tests
{
	public class StartTests : EngineTest
	{
		[Fact]
		public void CreateLoadsGameDataAndGoesToFirstScene()
		{
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () =>
			{
				new GameObject("SplashScene").AddComponent<SplashScene>();
			});

			DefaultGameApp.Create();
			for (int i = 0; i < 5; i++)
			{
				EngineLoop.Frame();
			}

			Assert.StartsWith(DataPath, Application.persistentDataPath);
			Assert.NotNull(GameApp.data);
			Assert.True(GameApp.data.version > 0);
			Assert.NotNull(GameApp.data.setting);
			// No save existed: the new default one waits for the game's first save.
			Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.dat"));
			Assert.Equal(SplashScene.SCENE_NAME, XGameApp.ActiveSceneName);
		}
	}
}
