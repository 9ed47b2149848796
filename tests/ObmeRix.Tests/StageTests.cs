// Stage test: the title's command loads the main scene, whose controller puts the saved current stage's prefab
// (registered by the host) in the scene and starts its StageSystem; a move to the next stage, asked for as a
// teleporter does (input locked, then the command), advances the saved stage and starts that stage afresh.
using System.Linq;
using ObmeRix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class StageTests : EngineTest
	{
		private int m_firstStartedCount;

		[Fact]
		public void TitleStartsSavedStageAndNextStageCommandMovesOn()
		{
			Prefabs.Register();
			Stages.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameTitleScene.SCENE_NAME, () => { new GameObject("GameTitleScene", typeof(GameTitleScene)); });
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			GlobalEvent.Register(GlobalEventType.STAGE_FIRST_STARTED, OnStageFirstStarted);
			try
			{
				DefaultGameApp.Create();
				Frames(5);
				SceneManager.LoadScene(GameTitleScene.SCENE_NAME);
				Frames(2);
				((GameTitleScene)Object.FindObjectOfType(typeof(GameTitleScene))).ChangeSceneWithDelay(0f);
				Frames(30);

				// A new save starts at Tutorial_Prison.
				Assert.Equal(GameMainScene.SCENE_NAME, XGameApp.ActiveSceneName);
				AssertStageStarted(StageNames.Tutorial_Prison, -4f);
				Assert.Equal(1, m_firstStartedCount);
				Assert.Contains((int)StageNames.Tutorial_Prison, GameApp.data.stage.EnteredStage);

				GameOption.LockCharacterInput();
				GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
				Frames(30);

				Assert.Equal(StageNames.Tutorial_PrisonWeapon, GameApp.data.stage.CurrentStageName);
				Assert.Equal(StageNames.Tutorial_Prison, GameApp.data.stage.PrevStageName);
				AssertStageStarted(StageNames.Tutorial_PrisonWeapon, -6f);
				// The stage left had not ended; the new one still starts as a first entry.
				Assert.Equal(2, m_firstStartedCount);
				Assert.False(GameOption.IsLockCharacterInput);
			}
			finally
			{
				GlobalEvent.Unregister(GlobalEventType.STAGE_FIRST_STARTED, OnStageFirstStarted);
			}
		}

		private void OnStageFirstStarted()
		{
			m_firstStartedCount++;
		}

		/// <summary>
		/// One stage in the scene, that one, and the player spawned at its spawner.
		/// </summary>
		private static void AssertStageStarted(StageNames stageName, float spawnX)
		{
			StageSystem[] stages = Object.FindObjectsOfType(typeof(StageSystem)).Cast<StageSystem>().ToArray();
			Assert.Single(stages);
			Assert.Equal(stageName, stages[0].StageName);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.NotNull(player);
			Assert.Equal(spawnX, player.position.x, 1);
			Assert.True(player.collisionController.IsGrounded);
		}
	}
}
