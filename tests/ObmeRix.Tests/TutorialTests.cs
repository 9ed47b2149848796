// Tutorial tests, on the first stage of a new save (Tutorial_Prison) started in the GameMain scene: the step
// MeetDoctorInPrison is prepared, the player walks to the doctor, whose talk opens; the talk closed marks the tutorial
// complete in the save, and its end brings out the next step; the tutorial's buff keeps the player from attacking until
// that tutorial is complete; the next step's manual point shows the dash's card while the player stands at it; the
// next stage keeps the bottom HUD hidden while its tutorial is not done; and a step started and completed on its start
// is prepared first and then ends.
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class TutorialTests : EngineTest
	{
		[Fact]
		public void DoctorTalkCompletesTutorialAndBringsOutNextStep()
		{
			StartPrison(false);
			TutorialSequence step = FindSequence(TutorialNames.MeetDoctorInPrison);
			GameObject doctor = step.GetComponentInChildren<NPCTrigger>(true).gameObject;
			Assert.True(doctor.activeSelf, "the step is prepared");
			Assert.False(UITalkBox.Instance.IsOpened);

			Walk(CommandNames.DirectionLeft, () => UITalkBox.Instance.IsOpened);
			Assert.True(UITalkBox.Instance.IsOpened, "the doctor's talk opens");
			Assert.False(doctor.activeSelf);
			Assert.False(GameApp.data.tutorial.IsComplete(TutorialNames.MeetDoctorInPrison));

			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.False(UITalkBox.Instance.IsOpened);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.MeetDoctorInPrison));
			Assert.True(FindSequence(TutorialNames.ShowManualDash).gameObject.activeInHierarchy, "the next step comes out");
		}

		[Fact]
		public void TutorialBuffBlocksAttackUntilTutorialIsComplete()
		{
			StartPrison(false);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.True(player.buffSystem.ContainsKey(BuffNames.PlayerIgnoreCommand));
			Assert.True(player.buffSystem.IsBlocked(BuffState.NormalAttack));
			Assert.False(player.buffSystem.IsBlocked(BuffState.Move));

			GameApp.data.tutorial.Complete(TutorialNames.MeetDoctorInPrison);

			Assert.False(player.buffSystem.ContainsKey(BuffNames.PlayerIgnoreCommand));
			Assert.False(player.buffSystem.IsBlocked(BuffState.NormalAttack));
		}

		[Fact]
		public void WeaponStageHidesBottomHudUntilMainWeaponIsEquipped()
		{
			StartPrison(false);
			Vector2 shown = HUDCanvas.Instance.BottomHUD.anchoredPosition;
			GameOption.LockCharacterInput();
			GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			BattleScene.Frames(30);

			Assert.Equal(StageNames.Tutorial_PrisonWeapon, GameApp.data.stage.CurrentStageName);
			Assert.Equal(new Vector2(0f, -400f), HUDCanvas.Instance.BottomHUD.anchoredPosition);
			Assert.Equal(Vector2.zero, shown);
		}

		[Fact]
		public void ManualPointShowsDashCardWhileThePlayerStandsAtIt()
		{
			// The doctor met before: the stage starts with the next step out.
			StartPrison(true);
			Assert.Null((UITutorialManual)Object.FindObjectOfType(typeof(UITutorialManual)));

			Walk(CommandNames.DirectionLeft, () => (UITutorialManual)Object.FindObjectOfType(typeof(UITutorialManual)) != null);
			UITutorialManual manual = (UITutorialManual)Object.FindObjectOfType(typeof(UITutorialManual));
			Assert.NotNull(manual);
			Assert.Equal("Dash", manual.ManualName.GetContent());
			Assert.Equal(JsonDataManager.FindStringClone("Tutorial_Manual_Dash"), manual.ManualDesc.GetContent());

			Walk(CommandNames.DirectionRight, () => CharacterManager.playerCharacter.position.x > -6f);
			BattleScene.Frames(200);
			Assert.False(manual.gameObject.activeInHierarchy, "the card is gone once the player left");
		}

		/// <summary>
		/// The game started as the program starts it, then the GameMain scene with the first stage of a new save.
		/// </summary>
		[Fact]
		public void StepAutoCompletedOnStartIsPreparedThenEnds()
		{
			StartPrison(false);
			TutorialSequence step = new GameObject("AutoStep").AddComponent<TutorialSequence>();
			step.TutorialName = TutorialNames.EnterHankRoom;
			step.AutoStartTutorialOnStart = true;
			step.AutoCompleteTutorialOnStart = true;
			string calls = "";
			step.OnPrepareTutorialCallback = new SequenceEvent();
			step.OnPrepareTutorialCallback.AddListener(() => calls += "prepare ");
			step.OnStartTutorialCallback = new SequenceEvent();
			step.OnStartTutorialCallback.AddListener(() => calls += "start ");
			step.OnEndTutorialCallback = new SequenceEvent();
			step.OnEndTutorialCallback.AddListener(() => calls += "end ");
			step.OnCompletedTutorialCallback = new SequenceEvent();
			step.OnCompletedTutorialCallback.AddListener(() => calls += "completed ");

			Frames(1);
			Assert.Equal("prepare start end ", calls);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.EnterHankRoom));
		}

		private static void StartPrison(bool doctorMet)
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, () =>
			{
				if (doctorMet)
				{
					GameApp.data.tutorial.Complete(TutorialNames.MeetDoctorInPrison);
				}
			});
		}

		internal static void Walk(CommandNames direction, System.Func<bool> until)
		{
			KeyCode key = KeyOf(direction);
			Input.SetKey(key, true);
			for (int i = 0; i < 600 && !until(); i++)
			{
				EngineLoop.Frame();
			}
			Input.SetKey(key, false);
		}

		private static TutorialSequence FindSequence(TutorialNames tutorialName)
		{
			Transform stage = ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).transform;
			return stage.Find(tutorialName.ToString()).GetComponent<TutorialSequence>();
		}
	}
}
