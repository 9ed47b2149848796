// Tests of the game's start: DefaultGameApp.Create() on the Unity stand-in loads the game's data and
// a saved game (a new default one, saved at once, when there is none).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ObmeRix.Tests
{
	public class StartTests : IDisposable
	{
		private readonly string m_dataPath;

		public StartTests()
		{
			EngineLoop.Reset();

			// The save and the settings go to a folder of this test, never to the real one.
			m_dataPath = Path.Combine(Path.GetTempPath(), "obmerix-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("OBMERIX_DATA_PATH", m_dataPath);
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("OBMERIX_DATA_PATH", null);
			if (Directory.Exists(m_dataPath))
			{
				Directory.Delete(m_dataPath, true);
			}
		}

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

			Assert.StartsWith(m_dataPath, Application.persistentDataPath);
			Assert.NotNull(GameApp.data);
			Assert.True(GameApp.data.version > 0);
			Assert.NotNull(GameApp.data.setting);
			// No save existed, so the new default one has been written.
			Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "*.dat"));
			Assert.Equal(SplashScene.SCENE_NAME, XGameApp.ActiveSceneName);
		}
	}
}
