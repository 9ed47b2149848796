using ObmeRix.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ObmeRix
{
	/// <summary>
	/// The game's main scene's controller (GameTitleScene loads it). When the scene starts, it puts
	/// the saved current stage's prefab in the scene and starts its StageSystem. The stage moves the
	/// game asks for (next, previous, door and custom stage) advance the saved stage and load the
	/// scene again, so the new stage starts the same way.
	/// </summary>
	public class GameMainScene : XBehaviour
	{
		public const string SCENE_NAME = "GameMain";

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.COMMAND_MOVE_NEXT_STAGE, OnMoveNextStage);
			GlobalEvent.Register(GlobalEventType.COMMAND_MOVE_PREV_STAGE, OnMovePrevStage);
			GlobalEvent.Register(GlobalEventType.COMMAND_MOVE_BONUS_STAGE, OnMoveBonusStage);
			GlobalEvent<int>.Register(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, OnMoveCustomStage);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.COMMAND_MOVE_NEXT_STAGE, OnMoveNextStage);
			GlobalEvent.Unregister(GlobalEventType.COMMAND_MOVE_PREV_STAGE, OnMovePrevStage);
			GlobalEvent.Unregister(GlobalEventType.COMMAND_MOVE_BONUS_STAGE, OnMoveBonusStage);
			GlobalEvent<int>.Unregister(GlobalEventType.COMMAND_MOVE_CUSTOM_STAGE, OnMoveCustomStage);
		}

		/// <summary>
		/// Runs once every object of the scene is awake, so the cameras, HUD and managers the
		/// stage reads are there.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();

			StartCurrentStage();
		}

		private void StartCurrentStage()
		{
			// The doors, teleporters and ports lock the player's input before they ask for the
			// move and leave it locked; the new stage starts with it free. A stage that ended made
			// the player invulnerable for the rest of it; the new stage starts with that off.
			GameOption.ClearCharacterInput();
			GameOption.SetPlayerInvulnerability(false);

			int stageTID = GameApp.data.stage.CurrentStageTID;
			StageAsset stageAsset = AssetManager.GetStageAsset(stageTID);
			if (stageAsset == null || stageAsset.stagePrefab == null)
			{
				Log.Error("GameMainScene::StartCurrentStage() failed to load the stage prefab. stage: {0}",
					GameApp.data.stage.CurrentStageName);
				return;
			}

			GameObject stageObject = Instantiate(stageAsset.stagePrefab);
			StageSystem stageSystem = stageObject.GetComponentInChildren<StageSystem>();
			if (stageSystem == null)
			{
				Log.Error("GameMainScene::StartCurrentStage() the stage prefab has no StageSystem. stage: {0}",
					GameApp.data.stage.CurrentStageName);
				return;
			}

			stageSystem.StartStage();
		}

		private void OnMoveNextStage()
		{
			MoveStage(GameApp.data.stage.MoveNextStage());
		}

		private void OnMovePrevStage()
		{
			MoveStage(GameApp.data.stage.MovePrevStage());
		}

		private void OnMoveBonusStage()
		{
			MoveStage(GameApp.data.stage.MoveDoorStage());
		}

		private void OnMoveCustomStage(int stageTID)
		{
			MoveStage(GameApp.data.stage.MoveCustomStage(stageTID));
		}

		/// <summary>
		/// The progress of the stage being left (its battle, reward and port state, picks and
		/// used objects) does not carry over: StageSystem restores a stage from it when the stage
		/// is entered. The move is saved before the scene loads again.
		/// </summary>
		private void MoveStage(bool moved)
		{
			if (!moved)
			{
				return;
			}

			GameApp.data.progress.RemoveIngameData();
			GameApp.SaveGameData();

			Log.Process("Changing stage: {0}", GameApp.data.stage.CurrentStageName);
			SceneManager.LoadScene(SCENE_NAME);
		}
	}
}
